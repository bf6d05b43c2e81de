using UnityEngine;

public class GameBoard : MonoBehaviour
{
}
