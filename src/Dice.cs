/*
 * Runs a dice roll for the current player. The dice button starts it, the dice show new random
 * faces every frame, and a tap or a time limit stops them. RollDice finds whose turn it is and
 * starts the roll animation through delayed LeanTween calls, and Update draws random values into
 * the HUD until StopDiceRoll freezes the last ones. StopDiceRoll then schedules hiding the dice,
 * the step-multiplier animation, the player update and the ready flag against one shared delay.
 * The static diceReady flag gates new rolls, and DiceRollBegin and DiceRollEnd notify listeners
 * when a roll starts and when the dice are ready again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
  
public class Dice : MonoBehaviour {

    /// <summary>
    /// Read once in Start from GameSettings; every single-versus-double branch below checks this
    /// copy.
    /// </summary>
    private GameSettings.DiceStyle diceStyle;
    private GameAudio gAud;
    private AudioSource audSrcDiceRollLoop;
    public HUDController hudScore;
    public static int rollOutcome = 0;
    public int steps;//total steps = roll outcome * step multiplier.
    public bool diceRolling;
    public GameObject dice1;
    public GameObject dice2;
    public Animator diceAnimator1;
    public Animator diceAnimator2;
    public Button btnDiceActivator;
    public PnlMovableLinear movBtnDiceActivator;
    public Animator btnDiceAnim;
    public Game gm;
    public CanvasGroup cgStepFactor;
    public GameObject goScoreText;
    private SpriteRenderer diceSprite1;
    private SpriteRenderer diceSprite2;
    public Text txtScore;
    private System.Random randGenerator;
    /// <summary>
    /// Static, so it is shared by every Dice instance. A roll only starts while it is true, and it
    /// turns true again once StopDiceRoll's delay has passed.
    /// </summary>
    public static bool diceReady;
    public static int rollCount;
    public System.Action DiceRollBegin;
    public System.Action DiceRollEnd;
    public System.Action DiceDisappears;
    /// <summary>
    /// Latest random faces, redrawn every frame while rolling; the values held at the moment the
    /// roll stops become the outcome. rollOut2 is only drawn in double-dice style and otherwise
    /// stays 0, so adding it leaves single-dice sums unchanged.
    /// </summary>
    int rollOut1;
    int rollOut2;
    /// <summary>
    /// Seconds a manual roll may run before it stops by itself, and the time the current roll has
    /// run; StopDiceRoll sets tRoll back to 0.
    /// </summary>
    float rollTimeLimit;
    float tRoll;
    public bool diceTapped;
    public bool diceShown;
    public CanvasGroup cgRollInfo;
    public Text txtRollInfo;
    private GamePlayer currentPlayer;
    public bool playerAuto;
    /// <summary>
    /// LeanTween id of the delayed call that starts the second die's animation. StopDiceRoll
    /// cancels it if the roll stops within the extra 0.4 s before that die starts.
    /// </summary>
    int dice2RollLTDescrID;

    void Awake(){
        gAud = GameObject.FindGameObjectWithTag("audio").GetComponent<GameAudio>();
        randGenerator = new System.Random();
    }

	// Use this for initialization
	void Start () {
        diceStyle = GameSettings.diceStyle;
        rollCount=0;
        steps=0;
        rollTimeLimit=10f;
        // Both dice start hidden with their colliders off, so they cannot be tapped before a roll.
        ShowDiceWithDelay(dice1, false, 0f);
        ShowDiceWithDelay(dice2, false, 0f);
        audSrcDiceRollLoop = GetComponent<AudioSource>();
        btnDiceActivator.onClick.AddListener(()=>RollDice());
	}

    /// <summary>
    /// Schedules two calls for the same delay: one moves the die to the camera's current height,
    /// the other shows the die and triggers its roll animation. Only the second call's id is
    /// returned, since that is the one a stop may need to cancel.
    /// </summary>
    private int PlayRollAnimNonAutoDice(GameObject dice, float delay) {
		LeanTween.delayedCall(delay, () => {
			PlaceDiceInTheCenterOfScreen(dice);
		});
        return LeanTween.delayedCall(delay, () => {
            AnimateNonAutoDice(dice);
        }).id;
    }

    public void RollNonAutoDice(float delay) {
        btnDiceActivator.interactable = false;
        gm.swappedPlayerID = -1;
        HideButtonDiceActivator();
        rollOutcome = 0;
        // A press while an earlier roll is still settling only hides the button. The guard is
        // cleared through a coroutine, so it reads false only once that coroutine resumes.
        if (diceReady) {
            SetDiceReadynessWithDelay(0f, false);
            switch (diceStyle) {
                case GameSettings.DiceStyle.SingleDice:
                    dice1.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, dice1.transform.position.z);
                    PlayRollAnimNonAutoDice(dice1, delay);
                    break;
                case GameSettings.DiceStyle.DoubleDice:
                    // The two dice sit 3 units left and right of the camera's x, and the second
                    // starts 0.4 s after the first.
                    dice1.transform.position = new Vector3(Camera.main.transform.position.x - 3f, Camera.main.transform.position.y, dice1.transform.position.z);
                    dice2.transform.position = new Vector3(Camera.main.transform.position.x + 3f, Camera.main.transform.position.y, dice2.transform.position.z);
                    PlayRollAnimNonAutoDice(dice1, delay);
                    delay += 0.4f;
                    dice2RollLTDescrID = PlayRollAnimNonAutoDice(dice2, delay);
                    break;
            }
        }
    }

    private void OnDiceRolled() {
        if (DiceRollBegin != null) {
            DiceRollBegin();
        }
    }

    public void RollDice() {
        // The top of the turn stack is the player whose turn it is. Peek leaves that entry in
        // place, and UpdatePlayerData pops it later.
        gm.curPlayerTurn = gm.playerTurn.Peek();
        currentPlayer = gm.selectedGamePlayersOrderedByTurnOrder[gm.curPlayerTurn];
        // Both branches start the same animation and differ only in playerAuto. In Update, that
        // flag decides whether the roll stops itself after 1.5 s or waits for a tap or the 10 s
        // limit.
        if(currentPlayer.automatic){
            playerAuto=true;
            Debug.Log("Roll Dice. Player Auto = "+playerAuto.ToString());
            RollNonAutoDice(0f);
        }
        else{
            playerAuto=false;
            Debug.Log("Roll Dice. Player Auto = "+playerAuto.ToString());
            RollNonAutoDice(0f);
        }

        OnDiceRolled();
    }

    /// <summary>
    /// Runs after StopDiceRoll's delay, so the board changes only once the dice have hidden. Steps
    /// are direction times roll times multiplier. With movdir 1, roll 7 and multiplier 2, a player
    /// on tile 30 targets tile 44, which on a 40-tile board is clamped to tile 39 unless
    /// strictFinishCrit is set.
    /// </summary>
    public System.Collections.IEnumerator UpdatePlayerData(float delay, int rollOut) {
        yield return new WaitForSeconds(delay);
        gm.curPlayerTurn = gm.playerTurn.Peek();
        GamePlayer pl = gm.selectedGamePlayersOrderedByTurnOrder[gm.curPlayerTurn];
            steps = pl.movdir * rollOut * pl.stepMultiplier;
            pl.score = pl.score + rollOut;
            pl.lastCurrentTileID = pl.currentTileID;
            pl.prevTargetTileID = pl.targetTileID;
            int targetTemp = pl.currentTileID + steps;
            if (targetTemp > gm.numberOfTiles - 1 && !GameSettings.strictFinishCrit) {
                targetTemp = gm.numberOfTiles - 1;
            }
            pl.targetTileID = targetTemp;

            pl.numberOfTurnTaken = pl.numberOfTurnTaken + 1;
            pl.swapCount = 0;
            pl.hasRolledTheDice = true;
            // The current player leaves the turn stack. On a max outcome, which StopDiceRoll sets
            // before this coroutine resumes, the same index goes back on top so that player rolls
            // again.
            gm.playerTurn.Pop();
            if (gm.maxDiceOutcome) {
                gm.playerTurn.Push(gm.curPlayerTurn);
            }
            gm.signBelowActivePlayer.SetImage(GameSettings.GameBoardObject.None);
    }

	private void AnimateNonAutoDice(GameObject dice){
        // If the roll was already stopped or the tap lock is still on when the delayed call fires,
        // the die is neither shown nor started.
        if(!diceTapped){
            diceRolling=true;
            audSrcDiceRollLoop.Play();
            ShowDiceInstantly(dice, true);
		    dice.GetComponent<Animator>().SetTrigger("rollDice");
        }
	}

    void OnMouseOver(){
        // GetMouseButtonDown is true only on the frame of the press, and OnMouseOver only fires
        // while the die's collider is enabled, that is, while it is shown.
        if(Input.GetMouseButtonDown(0) && !diceTapped && !playerAuto){
            Debug.Log("Clicked");
            OnDiceClicked();
        }
    }

    public void OnDiceClicked(){
        diceTapped=true;
        StopDiceRoll();
    }

	// Update is called once per frame
	void Update () {
        if(diceRolling){
            if(!playerAuto){
                tRoll+=Time.deltaTime;
                // Next(1, 7) yields 1 to 6, and the HUD shows the live sum on every frame.
                rollOut1 = randGenerator.Next(1, 7);
                if (diceStyle == GameSettings.DiceStyle.DoubleDice) {
                    rollOut2 = randGenerator.Next(1, 7);
                    hudScore.SetSteps(rollOut1 + rollOut2);
                } else {
                    hudScore.SetSteps(rollOut1);
                }
                // Ceiling keeps the countdown whole: at tRoll 3.2 it reads 7. Values of 1 or less
                // use the singular message below.
                int secondsLeft=(int)Math.Ceiling(rollTimeLimit-tRoll);
                cgRollInfo.alpha=1f;
                if(secondsLeft>1){
                    txtRollInfo.text="Tap the dice to stop the roll.\n"+"Time left: "+secondsLeft.ToString()+" seconds.";
                }
                else{
                    txtRollInfo.text="Tap the dice to stop the roll.\n"+"Time left: "+"1 second.";
                }
                if(tRoll > rollTimeLimit){
                    StopDiceRoll();
                }
            }
            else{
                tRoll+=Time.deltaTime;
                rollOut1 = randGenerator.Next(1, 7);
                if (diceStyle == GameSettings.DiceStyle.DoubleDice) {
                    rollOut2 = randGenerator.Next(1, 7);
                    hudScore.SetSteps(rollOut1 + rollOut2);
                } else {
                    hudScore.SetSteps(rollOut1);
                }
                //rolls up for 1.5 seconds automatically.
                if(tRoll>1.5f){
                    StopDiceRoll();
                }
            }
        }
	}

    /// <summary>
    /// Freezes the current random faces and schedules everything that follows against one delay.
    /// That delay is 2 s, or 3 s when the step multiplier is not 1, plus 0.4 s for a second die.
    /// </summary>
    public void StopDiceRoll(){
        hudScore.HighlightTextScoreByScaling(0f);
        audSrcDiceRollLoop.Stop();
        cgRollInfo.alpha=0f;
        float delay = 2f;
        if(gm.pl.stepMultiplier != 1){//strictly != 1 only if dice is not changeable or the player has not played the changed token.
            // With a delay of 3 s, the step-factor panel appears at 0.9 s and shrinks and flies to
            // the score at 1.26 s. At 1.65 s the score switches to multiplier times roll and a
            // sound plays.
            delay+=1f;
            if(diceStyle == GameSettings.DiceStyle.DoubleDice){
                LeanTween.delayedCall(0.55f*delay, ()=>{
                    hudScore.SetSteps(gm.pl.stepMultiplier*(rollOut1+rollOut2));
                });
            }
            else{
                LeanTween.delayedCall(0.55f*delay, ()=>{
                    hudScore.SetSteps(gm.pl.stepMultiplier*(rollOut1));
                });
            }
            LeanTween.delayedCall(0.55f*delay, ()=>{
                hudScore.HighlightTextScoreByScaling(0f);//to show the steps.
            });
            PanelEngine.ShowPanelWithScaleAnimNoBounceFadeIn(0.3f*delay, cgStepFactor.gameObject.GetComponent<RectTransform>(), cgStepFactor);
            LeanTween.delayedCall(0.42f*delay, ()=>{
                LeanTween.scale(cgStepFactor.gameObject.GetComponent<RectTransform>(), new Vector2(0f,0f), 0.5f);});
            LeanTween.delayedCall(0.42f*delay, ()=>{
                LeanTween.move(cgStepFactor.gameObject, goScoreText.transform.position, 0.35f);
            });
            
            LeanTween.delayedCall(0.55f*delay, ()=>{
                gAud.PlayBlobSound(0f, 1f);//to give an idea to the user that the step count has changed
            });
        }
        //Animate
        dice1.GetComponent<Animator>().ResetTrigger("rollDice");//Reset Animation To Empty State, Not to be enabled Repeatedly.
        ShowDiceWithDelay(dice1.gameObject, false, delay);
        diceRolling=false;
        tRoll = 0f;
        if (diceStyle == GameSettings.DiceStyle.DoubleDice) {
            // Cancels the pending start of the second die if it has not fired yet, then shows that
            // die so both dice display their result faces.
            LeanTween.cancel(dice2RollLTDescrID);
            ShowDiceInstantly(dice2, true);//In case on safer side
            delay+=0.4f;
            dice2.GetComponent<Animator>().ResetTrigger("rollDice");
            ShowDiceWithDelay(dice2.gameObject, false, delay);
        }
        // However the roll stopped, the dice take no tap until they hide, so it is stopped once.
        diceTapped=true;
        LeanTween.delayedCall(delay, ()=>{
            diceTapped=false;
        });
        // The outcome sets the matching face trigger on each die, and the same sum is passed to
        // UpdatePlayerData.
        int outcome = SetDiceNonAutoOutcome();
        StartCoroutine(UpdatePlayerData(delay, outcome));
        SetDiceReadynessWithDelay(delay, true);
        // A 6 on one die or 12 on two earns an extra turn, but only while more than one player is
        // still in the game.
        if(((diceStyle == GameSettings.DiceStyle.SingleDice && outcome == 6)
            || (diceStyle == GameSettings.DiceStyle.DoubleDice && outcome == 12))
            && gm.playersInGame.Count>1){
                gm.maxDiceOutcome = true;
                string msg = gm.pl.name + ",\nyou get max dice outcome!\nOne extra turn is awarded!";
                gm.infoText.SetTargetObject(gm.anchorUpper);
                gm.infoText.DisplayText(msg, 0f, 3.5f, BlinkText.TextAnchoredPos.center);
        }
        else {
            gm.maxDiceOutcome = false;
        }
        rollCount = rollCount + 1;
    }

    /// <summary>
    /// Animator triggers are named o1 to o6 after the face shown.
    /// </summary>
    private int SetDiceNonAutoOutcome() {
        dice1.GetComponent<Animator>().SetTrigger("o" + rollOut1.ToString()); ;
        if (diceStyle == GameSettings.DiceStyle.DoubleDice) {
            dice2.GetComponent<Animator>().SetTrigger("o" + rollOut2.ToString());
        }
        return rollOut1 + rollOut2;
    }

    public System.Collections.IEnumerator Cor_SetDiceReadynessWithDelay(float delay, bool val){
        yield return new WaitForSeconds(delay);
        SetDiceReadyness(val);
    }

    public void SetDiceReadynessWithDelay(float delay, bool val) {
        StartCoroutine(Cor_SetDiceReadynessWithDelay(delay, val));
    }

    /// <summary>
    /// Setting readiness to true also raises DiceRollEnd; setting it to false raises nothing.
    /// </summary>
    public void SetDiceReadyness(bool val) {
        diceReady = val;
        if (val && DiceRollEnd != null) {
            DiceRollEnd();
        }
    }

    public bool GetDiceReadyness() {
        return diceReady;
    }

    /// <summary>
    /// Each show or hide clears the opposite triggers first, so a trigger still pending in the
    /// animator cannot undo this one.
    /// </summary>
    System.Collections.IEnumerator Cor_ShowButtonDiceActivator(float delay) {
        yield return new WaitForSeconds(delay);
        btnDiceAnim.ResetTrigger("hide");
        btnDiceAnim.ResetTrigger("instant_hide");
        btnDiceAnim.SetTrigger("display");
    }

    System.Collections.IEnumerator Cor_HideButtonDiceActivator(float delay) {
        yield return new WaitForSeconds(delay);
        btnDiceAnim.ResetTrigger("display");
        btnDiceAnim.ResetTrigger("instant_display");
        btnDiceAnim.SetTrigger("hide");
    }

    public void ShowButtonDiceActivator(float delay) {
        StartCoroutine(Cor_ShowButtonDiceActivator(delay));
    }

    public void HideButtonDiceActivatorInstantly() {
        btnDiceAnim.SetTrigger("instant_hide");
    }

    public void ShowButtonDiceActivatorInstantly() {
        btnDiceAnim.SetTrigger("instant_display");
    }

    public void HideButtonDiceActivator(float delay) {
        StartCoroutine(Cor_HideButtonDiceActivator(delay));
    }

    public void ShowButtonDiceActivator() {
        ShowButtonDiceActivator(0f);
    }

    public void HideButtonDiceActivator() {
        // The button stops taking presses at once, before its hide animation runs.
        btnDiceActivator.interactable = false;
        HideButtonDiceActivator(0f);
    }

    System.Collections.IEnumerator Cor_ShowDiceWithDelay(GameObject dice, bool val, float delay) {
        yield return new WaitForSeconds(delay);
        ShowDiceInstantly(dice, val);
    }

    /// <summary>
    /// A die is hidden by making its sprite transparent and disabling its collider, so a hidden die
    /// cannot be tapped; isDiceShown reads that collider state.
    /// </summary>
    public void ShowDiceInstantly(GameObject dice, bool val) {
        SpriteRenderer spr = dice.GetComponent<SpriteRenderer>();
        spr.color = val ? new Color(255f, 255f, 255f, 255f) : new Color(255f, 255f, 255f, 0f);
        dice.GetComponent<BoxCollider2D>().enabled = val;
    }

    public bool isDiceShown(){
        if (diceStyle == GameSettings.DiceStyle.SingleDice) {
            return dice1.GetComponent<BoxCollider2D>().enabled;
        }
        else{
            return dice1.GetComponent<BoxCollider2D>().enabled && dice2.GetComponent<BoxCollider2D>().enabled;
        }
    }

    public void ShowDiceWithDelay(GameObject dice, bool val, float delay) {
        StartCoroutine(Cor_ShowDiceWithDelay(dice, val, delay));
    }

	/// <summary>
	/// Only y is moved, to the camera's height at animation time; x keeps the value RollNonAutoDice
	/// set.
	/// </summary>
	void PlaceDiceInTheCenterOfScreen(GameObject d){
		d.transform.position=new Vector3(d.transform.position.x, Camera.main.transform.position.y, d.transform.position.z);	
	}

    /// <summary>
    /// Returns the dice to idle with both dice hidden and the button hidden instantly. Readiness is
    /// set to true, which also raises DiceRollEnd.
    /// </summary>
    public void Reset() {
        ShowDiceInstantly(dice1, false);
        ShowDiceInstantly(dice2, false);
        diceRolling=false;
        HideButtonDiceActivatorInstantly();
        SetDiceReadyness(true);
        diceShown=false;
    }

    public void ShowStepFactorAnim(){
    }
}
