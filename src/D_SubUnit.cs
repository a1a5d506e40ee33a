/*
 * Holds a list of sub-unit transforms, empty when created.
 */
using System.Collections.Generic;
using UnityEngine;

public class D_SubUnit
{
    public List<Transform> subUnitList= new List<Transform>();
}
