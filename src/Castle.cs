/*
 * Base to protect: Awake registers it as the static Instance, Gameover shows the destroyed sprite
 * and ends the game through ManagerController, and ResetCastle restores the live sprite.
 */
using UnityEngine;

public class Castle : MonoBehaviour {

    public Sprite ImgLive;
    public Sprite ImgDie;

    public static Castle Instance;

    void Awake()
    {
        // If several exist, the last Castle to wake becomes Instance.
        Instance = this;
    }

    public Castle()
    {
    }

    public void Gameover()
    {
        GetComponent<SpriteRenderer>().sprite = ImgDie;

        ManagerController.Instance.GameOver();
    }

    public void ResetCastle()
    {
        GetComponent<SpriteRenderer>().sprite = ImgLive;
    }

}
