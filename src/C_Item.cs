/*
 * Spawns items from a random pool at this object's position every 0.4 s, but only while C_Game is
 * avoiding and not mid-switch. Each item goes into C_Game.itemList so stage clears remove it, and
 * tutorial step 2 pauses play to point at an item.
 */
using System.Collections;
using UnityEngine;

public class C_Item : MonoBehaviour
{
    public static C_Item instance;
    private GameObject item;
    private Coroutine makeItem;
    private WaitForSeconds makeItemTime = new WaitForSeconds(0.4f);

    private void Awake()
    {
        instance = this;
    }

    public void MakeItems()
    {
        makeItem = StartCoroutine(MakeItem());
    }

    /// <summary>
    /// Does nothing if MakeItems was never called.
    /// </summary>
    public void StopItem()
    {
        if(makeItem != null)
            StopCoroutine(makeItem);
    }

    private IEnumerator MakeItem()
    {
        yield return makeItemTime;
        // Without a pool the coroutine ends here and no items ever spawn.
        if(ItemPool.instance.GetRandomItemPool() == null)
        {
            yield break;
        }
        while (true)
        {
            if(C_Game.instance.gameEnum == Enum.GAME.AVOID && C_Game.instance.changeMode == false)
            {
                // A random pool is picked for each spawn; when TryGetNextObject fails, this tick
                // spawns nothing.
                if(ItemPool.instance.GetRandomItemPool().TryGetNextObject(gameObject.transform.position, gameObject.transform.rotation, out item))
                {
                    C_Game.instance.itemList.Add(item);
                    item.transform.localScale = new Vector3(1 * Value.WORLD_SCALE, 1 * Value.WORLD_SCALE, 1);
                    item.GetComponent<Item>().Move();
                    if(C_Game.instance.tutorialCount == 2)
                    {
                        // Runs once per item, since the body clears waitTutorialButton; the 1.5 s
                        // wait lets the item move before it is circled, then timeScale 0 freezes
                        // play.
                        while (UI_Game.instance.waitTutorialButton)
                        {
                            yield return new WaitForSeconds(1.5f);
                            UI_Game.instance.TutorialObjectActive();
                            UI_Game.instance.tutorialCircle.transform.position = item.transform.position;
                            UI_Game.instance.tutorialCircle.transform.localScale = new Vector3(1, 1, 1);
                            Vector3 pos = UI_Game.instance.tutorialCircle.transform.position;

                            UI_Game.instance.tutorialLine.transform.position = new Vector3(pos.x + 1.48f, pos.y + 0.3f, pos.z);
                            UI_Game.instance.tutorialText.transform.position = new Vector3(pos.x + 2, pos.y + 1, pos.z);

                            UI_Game.instance.tutorialTextMesh.text = UI_Game.instance.tutorialText_text[C_Game.instance.tutorialCount];
                            UI_Game.instance.waitTutorialButton = false;
                            UI_Game.instance.tutorialCircle.GetComponent<ScalePyoing>().SetScale();
                            Time.timeScale = 0;
                        }
                    }
                }
                
            }
            yield return makeItemTime;
        }
    }
}
