using UnityEngine;

/// <summary>
/// Lobby: lobby music and the start button to the select screen.
/// </summary>
public class UI_Lobby : MonoBehaviour
{
    private void Awake()
    {
        C_Scene.instance.scene = Enum.SCENE.MAIN;
    }

    private void Start()
    {
        C_Sound.instance.PlayLobby();
    }

    public void B_START()
    {
        C_Sound.instance.PlayButton();
        C_Scene.instance.GoToSelectScene();
    }
}
