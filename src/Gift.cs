/*
 * Lets a collectible item hide itself 20 seconds after each activation, and shows the shared
 * sprite for its type.
 */
using UnityEngine;
public class Gift : MonoBehaviour
{
    public int IdGift = 0;
    void OnEnable()
    {
        CancelInvoke("UnActive");
        Invoke("UnActive", 20);
    }
    public void UnActive()
    {
        gameObject.SetActive(false);
    }

    public void SetType(int type)
    {
        IdGift = type;
        GetComponent<SpriteRenderer>().sprite = ManagerController.Instance.ImgsGift[IdGift];
    }
}
