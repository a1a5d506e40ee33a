/*
 * Declares an empty component with no fields or methods.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{
}
