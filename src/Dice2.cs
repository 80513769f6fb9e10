/*
 * Forwards clicks on the second die to Dice, using the same tap checks.
 */
using UnityEngine;

public class Dice2 : MonoBehaviour {

    public Dice dice;
    
    void OnMouseOver(){
        if(Input.GetMouseButtonDown(0) && !dice.diceTapped && !dice.playerAuto){
            Debug.Log("Clicked");
            dice.OnDiceClicked();
        }
    }
}
