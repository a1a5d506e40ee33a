using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// A pooled item of the AVOID phase. It drifts out of the centre; the unit picking it up gets a
/// sub unit of its kind on the orbit.
/// </summary>
public class Item : MonoBehaviour
{
    public Color c; // 파티클 색
    public string kind; // sub unit name: SPLASH, CHAIN, NOCKBACK, GUIDE

    private float speed = 1f;

    public void Move()
    {
        StartCoroutine(Drift());
    }

    IEnumerator Drift()
    {
        Vector3 direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
        while (true)
        {
            transform.position += direction * speed * Time.deltaTime;
            yield return null;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.CompareTag("unit") && C_Game.instance.gameEnum == Enum.GAME.AVOID)
        {
            C_Sound.instance.PlayGetItem();

            // As C_Game.MakeSubUnit: turned to this item's angle, grown in from zero.
            Transform subUnit = Instantiate(C_Data.instance.ReturnSubUnit(kind), new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0), C_Game.instance.subUnitParent).transform;
            float t_angle = Mathf.Atan2(transform.position.y, transform.position.x) / Mathf.PI * 180 - 90;

            subUnit.rotation = Quaternion.AngleAxis(t_angle, Vector3.forward);
            subUnit.GetChild(0).localScale = new Vector3(0, 0, 1);
            subUnit.GetChild(0).DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBack);

            C_Game.instance.equipItemList.Add(subUnit.gameObject);
            C_Game.instance.itemList.Remove(gameObject);

            switch (kind)
            {
                case "SPLASH": C_Game.instance.SplashNumber++; break;
                case "CHAIN": C_Game.instance.ChainNumber++; break;
                case "GUIDE": C_Game.instance.GuideNumber++; break;
                case "NOCKBACK": C_Game.instance.NockbackNumber++; break;
            }

            gameObject.SetActive(false);
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        // Drifted out of the hole: gone.
        if (col.CompareTag("hole"))
        {
            gameObject.SetActive(false);
            C_Game.instance.itemList.Remove(gameObject);
        }
    }
}
