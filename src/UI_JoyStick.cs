/*
 * Turns C_Game's centerObject by the angle the pointer sweeps around joyStickCenter, only while
 * the unit is Active. Pointer down aligns the stick with the pointer and records that angle, and
 * each drag rotates the object by the change since the previous event, so movement follows
 * relative motion.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UI_JoyStick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    public GameObject joyStickCenter;
    public GameObject stick;

    /// <summary>
    /// Previous z angle of the stick, in degrees.
    /// </summary>
    float originalQuaternion;

    public virtual void OnDrag (PointerEventData eventData)
    {
        if (C_Game.instance.unit.unitState == Enum.UNIT.Active)
        {
            originalQuaternion = joyStickCenter.transform.rotation.eulerAngles.z;
            Vector2 pos = eventData.position - (Vector2)joyStickCenter.transform.position;
            pos.Normalize ();
            // Atan2 measures from +x; subtracting 90 makes the stick's up side face the pointer,
            // e.g. a pointer straight right gives −90.
            float angle = Mathf.Atan2 (pos.y, pos.x) * Mathf.Rad2Deg;
            joyStickCenter.transform.rotation = Quaternion.Euler (0, 0, angle - 90);
            // eulerAngles wrap to 0–360, so going from 5° to 355° gives 350, the same orientation
            // as −10.
            C_Game.instance.centerObject.transform.Rotate (new Vector3 (0, 0, joyStickCenter.transform.eulerAngles.z - originalQuaternion));
        }
    }

    public void OnPointerUp (PointerEventData eventData)
    {
    }

    public void OnPointerDown (PointerEventData eventData)
    {
        if (C_Game.instance.unit.unitState == Enum.UNIT.Active)
        {
            Vector2 pos = eventData.position - (Vector2)joyStickCenter.transform.position;
            pos.Normalize ();
            float angle = Mathf.Atan2 (pos.y, pos.x) * Mathf.Rad2Deg;
            joyStickCenter.transform.rotation = Quaternion.Euler (0, 0, angle - 90);
            originalQuaternion = joyStickCenter.transform.rotation.eulerAngles.z;
        }
    }
}
