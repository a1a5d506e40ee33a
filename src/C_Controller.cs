/*
 * Turns off Unity debug logging, calls the ad, game-service and in-app initializers, then goes to
 * the lobby scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class C_Controller : MonoBehaviour
{
    void Start()
    {
        Debug.logger.logEnabled = false;
        C_AD.instance.InitAD();
        C_GPGS.instance.InitGameService();
        C_InApp.instance.InitInApp();
        C_Scene.instance.GoToLobbyScene();
    }
}
