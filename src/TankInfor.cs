/*
 * Plain data holder for a tank name, a level string and a special flag.
 */
using UnityEngine;

public class TankInfor
{

    /**
    * Class Variables
    **/
    public string Tank;
    public string Level;
    public bool IsSpecial;


}
