/*
 * Runs the panel where a player sets up a new game board: height and counts of ladders, snakes and
 * four sign types are shown as texts on a button list, and width and tile colours come from
 * dropdowns and toggles. The button texts are the working values; GetInputsFromButtons parses them
 * into GboNumberSettings, using inputNumberOrderDict to map each button index to a setting. Start
 * wires every listener and then loads the saved values from PlayerPrefs, so it must run before any
 * other handler here. Closing the panel saves the values back. Generate copies width and height
 * into GameSettings and opens the board editor in create mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;

public class PnlNewGameBoardSettingController : MonoBehaviour {

    /// <summary>
    /// Keys for the numeric settings; the order of the members matches the button indices 0 to 10
    /// set up in inputNumberOrderDict.
    /// </summary>
    public enum NumberVarsInNewGbPanel {GbHeight, NLadderLevel1, NLadderLevel2, NLadderTotal, NSnakeLevel1, NSnakeLevel2, NSnakeTotal, NExtraOneTurn, NMoveBackward, NSwap, NRewPun};
    /// <summary>
    /// Fallback values used by LoadPlayerPrefs when no saved value exists and by ResetInputs; the
    /// width default is a tile count, not a dropdown index.
    /// </summary>
    private int GbHeightDefault = 9;
    private int GbWidthDefault = 5;
    private int NLadderLevel1Default = 8;
    private int NLadderLevel2Default = 12;
    private int NSnakeLevel1Default = 8;
    private int NSnakeLevel2Default = 12;
    private int NExtraOneTurnDefault = 12;
    private int NMoveBackwardDefault = 12;
    private int NSwapDefault = 12;
    private int NRewPunDefault = 12;

    [HideInInspector]
    public PnlOneDirectionBackController panNav;
    public PnlEditGameBoard panEditGb;
    private ScrollRect scrollRect;

    public BlinkText infoText;

    /// <summary>
    /// Parsed copy of the button texts, refreshed by GetInputsFromButtons just before saving or
    /// generating; its values are stale at any other time.
    /// </summary>
    public Dictionary<NumberVarsInNewGbPanel, int> GboNumberSettings;
    /// <summary>
    /// Maps a button index on panBtnList to its setting, so a loop over button indices can fill
    /// GboNumberSettings.
    /// </summary>
    public Dictionary<int, NumberVarsInNewGbPanel> inputNumberOrderDict;
    public PnlButtonInputList panBtnList;
    public PnlOneDirectionBackController panBuildOrder;
    public GameObject pnlInputForm;

    public Button btn_ObjBuildOrder;
    public Button btn_Reset;
    public Button btn_Generate;
    public Button btn_ZeroTransp;
    public Button btn_ZeroBat;
    public Button btn_SuggestTransp;
    public Button btn_SuggestBat;

    public Dropdown drpdwn_TileColors;
    public Dropdown drpdwn_TileColorPattern;
    public Dropdown drpdwn_GbWidth;
    

    public Toggle[] tog_ColorList;
    public CanvasGroup cg_TogsParent;
    private Dictionary<int, Text> intTextInputDict;
    /// <summary>
    /// Tile colour indices picked for the board, rebuilt from scratch by GetColorList on each
    /// Generate click.
    /// </summary>
    public List<int> colorList;
    public GameSettings.TileColorMode colorMode;
    public GameSettings.TileColorPattern colorPattern;

    private PanelInputBoxController inpForm;

    public Toggle togSetIndividualLevel;
    public SelectionToggles selTogLadderLocks;
    public SelectionToggles seltogSnakeLocks;
    /// <summary>
    /// Pairs each lock toggle with the button it freezes: turning a lock on makes that button
    /// non-interactable so its value stays fixed while the other two of its group change.
    /// </summary>
    private Dictionary<Toggle, Button> dictTogBtnLock;

    public GameObject anchorBelow;
    public GameObject anchorMiddle;
    public PnlButtonInputList panBtnListInfo;
    public BlinkTextClickable infoText2;

	// Use this for initialization
	void Start () {
        // Components are fetched first because the dictionaries, listeners and LoadPlayerPrefs
        // below all go through panBtnList, inpForm and scrollRect.
        panNav = GetComponent<PnlOneDirectionBackController>();
        panBtnList = GetComponent<PnlButtonInputList>();
        inpForm = pnlInputForm.GetComponent<PanelInputBoxController>();
        scrollRect = GetComponentInChildren<ScrollRect>();

        drpdwn_TileColors.onValueChanged.AddListener(OnTileColorDropdownChanged);

        // Every key starts at zero so later assignments by key never meet a missing entry.
        GboNumberSettings = new Dictionary<NumberVarsInNewGbPanel, int>
        {   {NumberVarsInNewGbPanel.GbHeight, 0},
            {NumberVarsInNewGbPanel.NLadderLevel1, 0},
            {NumberVarsInNewGbPanel.NLadderLevel2, 0},
            {NumberVarsInNewGbPanel.NLadderTotal, 0},
            {NumberVarsInNewGbPanel.NSnakeLevel1, 0},
            {NumberVarsInNewGbPanel.NSnakeLevel2, 0},
            {NumberVarsInNewGbPanel.NSnakeTotal, 0},
            {NumberVarsInNewGbPanel.NExtraOneTurn, 0},
            {NumberVarsInNewGbPanel.NMoveBackward, 0},
            {NumberVarsInNewGbPanel.NSwap, 0},
            {NumberVarsInNewGbPanel.NRewPun, 0}};

        inputNumberOrderDict = new Dictionary<int, NumberVarsInNewGbPanel>
        {   {0, NumberVarsInNewGbPanel.GbHeight},
            {1, NumberVarsInNewGbPanel.NLadderLevel1},
            {2, NumberVarsInNewGbPanel.NLadderLevel2},
            {3, NumberVarsInNewGbPanel.NLadderTotal},
            {4, NumberVarsInNewGbPanel.NSnakeLevel1},
            {5, NumberVarsInNewGbPanel.NSnakeLevel2},
            {6, NumberVarsInNewGbPanel.NSnakeTotal},
            {7, NumberVarsInNewGbPanel.NExtraOneTurn},
            {8, NumberVarsInNewGbPanel.NMoveBackward},
            {9, NumberVarsInNewGbPanel.NSwap},
            {10, NumberVarsInNewGbPanel.NRewPun}};

        // Ladder locks 0 to 2 guard buttons 1 to 3 (level 1, level 2, total) and snake locks guard
        // buttons 4 to 6 in the same order.
        dictTogBtnLock = new Dictionary<Toggle, Button>{

            {selTogLadderLocks.togSelections[0], panBtnList.buttons[1]},
            {selTogLadderLocks.togSelections[1], panBtnList.buttons[2]},
            {selTogLadderLocks.togSelections[2], panBtnList.buttons[3]},

            {seltogSnakeLocks.togSelections[0], panBtnList.buttons[4]},
            {seltogSnakeLocks.togSelections[1], panBtnList.buttons[5]},
            {seltogSnakeLocks.togSelections[2], panBtnList.buttons[6]},
        };

        // Each lambda captures its own pair, because a C# foreach variable is scoped to its
        // iteration.
        foreach(KeyValuePair<Toggle, Button> pair in dictTogBtnLock){
            pair.Key.onValueChanged.AddListener((bool val)=>{
            pair.Value.interactable = !val;
            });
        }

    
        // Switches between editing per-level counts and editing totals only.
        togSetIndividualLevel.onValueChanged.AddListener((bool val) => {
            // Both branches leave every lock toggle off. Where a toggle actually changes, its
            // listener above makes the linked button interactable again, and the loop at the end
            // then overrides buttons 1, 2, 4 and 5.
            if (val==false)
            {
                foreach(KeyValuePair<Toggle, Button> pair in dictTogBtnLock){
                    pair.Key.isOn = val;
                }
            }else
            {
                foreach (KeyValuePair<Toggle, Button> pair in dictTogBtnLock)
                {
                    pair.Key.isOn = !val;
                }
            }

            // The lock toggles can be used only while per-level editing is on.
            foreach (KeyValuePair<Toggle, Button> pair in dictTogBtnLock)
            {
                pair.Key.GetComponent<ToggleDeleteModeController>().SetToggleInteractivity(val);
            }

            // Level buttons for ladders and snakes follow the switch. The total buttons 3 and 6
            // are left out, so totals stay editable in both modes. This runs after the toggles are
            // reset, so it wins over their listeners.
            int[] lockBtnID = { 1, 2, 4, 5 };
            foreach (int bid in lockBtnID)
            {
                panBtnList.SetButtonInteractivity(bid, val);
            }
        });

        //sound effect for lock toggle selections
        selTogLadderLocks.SelectionToggleValueChanged += () => { GameAudio.instance.PlayClick02Sound(0f, 1f); };
        seltogSnakeLocks.SelectionToggleValueChanged += () => { GameAudio.instance.PlayClick02Sound(0f, 1f); };

        btn_Generate.onClick.AddListener(OnButtonGenerateClicked);
        btn_ObjBuildOrder.onClick.AddListener(OpenBuildOrderSettingPanel);
        btn_Reset.onClick.AddListener(ResetInputs);
        btn_ZeroTransp.onClick.AddListener(ZeroTransporter);
        btn_ZeroBat.onClick.AddListener(ZeroBonusAndTraps);
        btn_SuggestTransp.onClick.AddListener(SuggestNumOfTransporter);
        btn_SuggestBat.onClick.AddListener(SuggestNumberOfBat);

        // The same handler serves every numeric button; SetButtonText later reads
        // panBtnList.btnClickedID to learn which one was clicked.
        panBtnList.ButtonClickHandler += OnButtonInputClicked;
        panBtnListInfo.ButtonClickHandler += OnButtonSignClicked;

        panNav.PanelOpened += OnPanelOpened;
        panNav.PanelClosed += OnPanelClosed;

        // Loading runs last so the dropdown listener is already attached when the saved colour
        // mode is applied.
        LoadPlayerPrefs();
    }

   
    /// <summary>
    /// Height is reset first because both suggestion methods read button 0 and the width dropdown;
    /// width index 1 gives 5 tiles through the +4 offset.
    /// </summary>
    private void ResetInputs()
    {
        panBtnList.SetButtonText(0, GbHeightDefault.ToString());
        drpdwn_GbWidth.value = 1;
        drpdwn_TileColors.value = 0;
        drpdwn_TileColorPattern.value = 0;

        // Ladder, snake and sign counts are derived from the height just set, not taken from their
        // own defaults.
        SuggestNumOfTransporter();
        SuggestNumberOfBat();
    }

    /// <summary>
    /// Fills the buttons and dropdowns from stored values. Totals are not stored; they are rebuilt
    /// here as the sum of the two levels.
    /// </summary>
    private void LoadPlayerPrefs()
    {

        // Abs turns a negative stored value positive; height is capped at the game maximum but not
        // raised to any minimum.
        int value = System.Math.Abs(PlayerPrefs.GetInt("GbHeight", GbHeightDefault));
        if (value > GameSettings.maxGameboardsHeight)
        {
            value = GameSettings.maxGameboardsHeight;
        }
        panBtnList.SetButtonText(0, value.ToString());




        // Width is clamped to 4..6 so that value minus 4 is a valid dropdown index 0..2; a stored
        // 8 becomes 6, which is index 2.
        value = System.Math.Abs(PlayerPrefs.GetInt("GbWidth", GbWidthDefault));
        if(value < 4)
        {
            value = 4;
        }if (value > 6)
        {
            value = 6;
        }
 
        drpdwn_GbWidth.value = (value - 4);

        // Example with defaults: levels 8 and 12 give a ladder total of 20 on button 3.
        int sumOfLadders = 0;
        value = System.Math.Abs(PlayerPrefs.GetInt("NLadderLevel1", NLadderLevel1Default));
        panBtnList.SetButtonText(1, value.ToString());
        sumOfLadders += value;
        value = System.Math.Abs(PlayerPrefs.GetInt("NLadderLevel2", NLadderLevel2Default));
        panBtnList.SetButtonText(2, value.ToString());
        sumOfLadders += value;
        panBtnList.SetButtonText(3, sumOfLadders.ToString());

        int sumOfSnakes = 0;
        value = System.Math.Abs(PlayerPrefs.GetInt("NSnakeLevel1", NSnakeLevel1Default));
        panBtnList.SetButtonText(4, value.ToString());
        sumOfSnakes += value;
        value = System.Math.Abs(PlayerPrefs.GetInt("NSnakeLevel2", NSnakeLevel2Default));
        panBtnList.SetButtonText(5, value.ToString());
        sumOfSnakes += value;
        panBtnList.SetButtonText(6, sumOfSnakes.ToString());

        value = System.Math.Abs(PlayerPrefs.GetInt("NExtraOneTurn", NExtraOneTurnDefault));
        panBtnList.SetButtonText(7, value.ToString());
        value = System.Math.Abs(PlayerPrefs.GetInt("NMoveBackward", NMoveBackwardDefault));
        panBtnList.SetButtonText(8, value.ToString());
        value = System.Math.Abs(PlayerPrefs.GetInt("NSwap", NSwapDefault));
        panBtnList.SetButtonText(9, value.ToString());
        value = System.Math.Abs(PlayerPrefs.GetInt("NRewOrPun", NRewPunDefault));
        panBtnList.SetButtonText(10, value.ToString());


        // The handler is called directly because setting a Unity dropdown to the value it already
        // holds raises no onValueChanged, and the colour toggles would then miss the saved mode.
        value = System.Math.Abs(PlayerPrefs.GetInt("TileColorsDropdownVal", 0));
        drpdwn_TileColors.value = value;
        OnTileColorDropdownChanged(value);
    }

    /// <summary>
    /// Totals at indices 3 and 6 are skipped because LoadPlayerPrefs recomputes them; the
    /// reward/punishment key is "NRewOrPun", matching the load side.
    /// </summary>
    private void SavePlayerPrefs()
    {
        // Refreshes GboNumberSettings from the buttons so the current values are written, not ones
        // from an earlier parse.
        GetInputsFromButtons();

        PlayerPrefs.SetInt("GbHeight", GboNumberSettings[inputNumberOrderDict[0]]);
        PlayerPrefs.SetInt("NLadderLevel1", GboNumberSettings[inputNumberOrderDict[1]]);
        PlayerPrefs.SetInt("NLadderLevel2", GboNumberSettings[inputNumberOrderDict[2]]);
        PlayerPrefs.SetInt("NSnakeLevel1", GboNumberSettings[inputNumberOrderDict[4]]);
        PlayerPrefs.SetInt("NSnakeLevel2", GboNumberSettings[inputNumberOrderDict[5]]);
        PlayerPrefs.SetInt("NExtraOneTurn", GboNumberSettings[inputNumberOrderDict[7]]);
        PlayerPrefs.SetInt("NMoveBackward", GboNumberSettings[inputNumberOrderDict[8]]);
        PlayerPrefs.SetInt("NSwap", GboNumberSettings[inputNumberOrderDict[9]]);
        PlayerPrefs.SetInt("NRewOrPun", GboNumberSettings[inputNumberOrderDict[10]]);

        // Width is stored as a tile count (index plus 4), which is the form LoadPlayerPrefs clamps
        // and converts back.
        PlayerPrefs.SetInt("GbWidth", (drpdwn_GbWidth.value + 4));
        PlayerPrefs.SetInt("TileColorsDropdownVal", drpdwn_TileColors.value);

        PlayerPrefs.Save();

    }

    private void OnPanelOpened(PanelStandAloneController ps, int cid)
    {
        // In a ScrollRect, 1 is the top, so the panel always opens scrolled to its first field.
        scrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Blinking messages are stopped before saving so none stays on screen after the panel goes
    /// away.
    /// </summary>
    private void OnPanelClosed()
    {
        infoText.StopBlinkAnimation();
        infoText2.StopBlinkAnimation();

        SavePlayerPrefs();
    }

    private void OpenBuildOrderSettingPanel()
    {
        // Passes this panel and its id so the build order panel can return here.
        panBuildOrder.OpenPanel(panNav, panNav.id);
    }

    /// <summary>
    /// Opens the shared input box holding the button's label and current text. Input goes through
    /// FilterNumberInput, and OK leads to SetButtonText.
    /// </summary>
    public void OnButtonInputClicked(int bid)
    {
        string header = panBtnList.btnInfo[bid] + ":"; 
        string currentText = panBtnList.GetButtonText(bid);
        inpForm.OpenPanel(panNav, header, currentText, PanelInputBoxController.MasterPanelMode.Freezed, FilterNumberInput);
        inpForm.ButtonOkClicked += SetButtonText;
        inpForm.EmptyInputHandler += ThrowEmptyInputWarning;
        inpForm.InvalidInputHandler += ThrowInvalidInputWarning;
    }

    /// <summary>
    /// Shows a help text for one of the four sign types; an id outside 0..3 displays an empty
    /// message.
    /// </summary>
    private void OnButtonSignClicked(int bid)
    {
        string infoMsg = string.Empty;

        if (bid == 0)
        {
            infoMsg = "\n" + "<b>'Double Step' Sign</b>" + "\n\n"
                            + "A player who rolls his dice\n"
                            + "on top of this sign will have\n"
                            + "his dice-roll outcome doubled.\n";
            
        }
        
        else if(bid == 1)
        {
            infoMsg = "\n" + "<b>'Move Backward' Sign</b>" + "\n\n"
                            + "Players that begin his move-\n"
                            + "ment from this sign will move\n"
                            + "in backward direction.\n";
        }

        else if (bid == 2)
        {
            infoMsg = "\n" + "<b>'Swap' Sign</b>" + "\n\n"
                            + "Players landed on this sign\n"
                            + "will be swapped with another\n"
                            + "player which is selected random-\n"
                            + "ly by the computer.\n";
        }

        else if (bid == 3)
        {
            infoMsg = "\n" + "<b>'Punishment' Sign</b>" + "\n\n"
                            + "Players landed on this\n"
                            + "sign will have to perform a\n"
                            + "punishment which is randomly\n"
                            + "chosen from a collection of\n"
                            + "punishments you made in\n"
                            + "advance.\n";
        }

        // The help text is placed on the middle anchor, unlike the warnings, which use anchorBelow
        // or the input box.
        infoText2.SetTargetObject(anchorMiddle);
        infoText2.DisplayText(infoMsg, 0, 6, BlinkTextClickable.TextAnchoredPos.center);
    }

    /// <summary>
    /// Accepts only text that parses as a 32-bit integer of zero or more: "0" and "12" pass, while
    /// "-3", "abc", "" and values beyond int range fail.
    /// </summary>
    private bool FilterNumberInput(string n)
    {
        int inptVal = 0;
        bool isNumeric = int.TryParse(n, out inptVal);

        if (isNumeric)
        {
            if (inptVal >= 0)
                return true;
            else
                return false;
        }
        else
            return false;
    }

    /// <summary>
    /// Relies on every button text being numeric; the load, suggest, zero and edit paths here only
    /// ever write integer strings.
    /// </summary>
    private void GetInputsFromButtons()
    {

        for (int iter = 0; iter < panBtnList.btnListlength; iter++ )
        {
            // Button index iter is turned into its setting key, for example 3 into NLadderTotal.
            GboNumberSettings[inputNumberOrderDict[iter]] = int.Parse(panBtnList.GetButtonText(iter));
        }
    }

    /// <summary>
    /// Applies the number confirmed in the input box to the clicked button and keeps each
    /// level-1/level-2/total triple consistent, so that total = level 1 + level 2 for ladders
    /// (buttons 1 to 3) and snakes (4 to 6). Which of the other two values moves depends on which
    /// lock toggle is on. The input was already filtered, so it parses as a non-negative integer.
    /// </summary>
    private void SetButtonText()
    {
        int num = int.Parse(inpForm.GetContent());

        // Ladder group: button 1 is level 1, button 2 is level 2 and button 3 is the total.
        if (panBtnList.btnClickedID == 1 || panBtnList.btnClickedID == 2 || panBtnList.btnClickedID == 3)
        {
            if (panBtnList.btnClickedID == 1)
            {
                int numOfLadderB = int.Parse(panBtnList.GetButtonText(2));
                int sumOfLadder = int.Parse(panBtnList.GetButtonText(3));

                // Level 2 locked: the total follows, for example level 1 = 5 with level 2 = 12
                // gives total 17.
                if (selTogLadderLocks.togSelections[1].isOn)
                {
                    sumOfLadder = num + numOfLadderB;
                    panBtnList.SetButtonText(3, sumOfLadder.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }


                else if (selTogLadderLocks.togSelections[2].isOn)
                {
                    // Total locked: level 2 absorbs the change. With total 20, entering 6 sets
                    // level 2 to 14; entering 25 exceeds the total, so level 2 becomes 0 and level
                    // 1 is cut to 20.
                    if (num <= sumOfLadder)
                    {
                        int newLadderB = sumOfLadder - num;
                        panBtnList.SetButtonText(2, newLadderB.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(2, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, sumOfLadder.ToString());
                    }
                }

                else
                {
                    // No lock (or only this button's own lock): the total is recomputed from the
                    // new level 1 and the existing level 2.
                    sumOfLadder = num + numOfLadderB;
                    panBtnList.SetButtonText(3, sumOfLadder.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }
            }

            else if (panBtnList.btnClickedID == 2)
            {
                int numOfLadderA = int.Parse(panBtnList.GetButtonText(1));
                int sumOfLadder = int.Parse(panBtnList.GetButtonText(3));

                // Same three cases as for level 1, with the two levels swapped.
                if (selTogLadderLocks.togSelections[0].isOn)
                {
                    sumOfLadder = num + numOfLadderA;
                    panBtnList.SetButtonText(3, sumOfLadder.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }

                else if (selTogLadderLocks.togSelections[2].isOn)
                {
                    if (num <= sumOfLadder)
                    {
                        int newLadderA = sumOfLadder - num;
                        panBtnList.SetButtonText(1, newLadderA.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(1, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, sumOfLadder.ToString());
                    }
                }

                else
                {
                    sumOfLadder = num + numOfLadderA;
                    panBtnList.SetButtonText(3, sumOfLadder.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }
            }

            else if (panBtnList.btnClickedID == 3)
            {
                int numOfLadderA = int.Parse(panBtnList.GetButtonText(1));
                int numOfLadderB = int.Parse(panBtnList.GetButtonText(2));

                // New total with level 1 locked: level 2 takes the difference. With level 1 = 8, a
                // total of 15 gives level 2 = 7, while a total of 5 is below 8, so level 2 becomes
                // 0 and the total is raised to 8.
                if (selTogLadderLocks.togSelections[0].isOn)
                {
                    if (num >= numOfLadderA)
                    {
                        int newLadderB = num - numOfLadderA;
                        panBtnList.SetButtonText(2, newLadderB.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(2, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, numOfLadderA.ToString());
                    }
                }

                else if (selTogLadderLocks.togSelections[1].isOn)
                {
                    // Level 2 locked: level 1 takes the difference, with the same floor at the
                    // locked value.
                    if (num >= numOfLadderB)
                    {
                        int newLadderA = num - numOfLadderB;
                        panBtnList.SetButtonText(1, newLadderA.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        
                        panBtnList.SetButtonText(1, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, numOfLadderB.ToString());
                    }
                }

                else
                {
                    // No lock: Unity's int Random.Range excludes its upper bound, so level 1 is
                    // drawn from 0..num and level 2 gets the rest. A total of 10 might split as 3
                    // and 7.
                    int newLadderA = Random.Range(0, num + 1);
                    int newLadderB = num - newLadderA;

                    panBtnList.SetButtonText(1, newLadderA.ToString());
                    panBtnList.SetButtonText(2, newLadderB.ToString());
                    
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }

            }
        }

        else if (panBtnList.btnClickedID == 4 || panBtnList.btnClickedID == 5 || panBtnList.btnClickedID == 6)
        {
            // Snake group mirrors the ladder logic: button 4 is level 1, 5 is level 2 and 6 is the
            // total, guarded by the snake lock toggles.
            if (panBtnList.btnClickedID == 4)
            {
                int numOfSnakeB = int.Parse(panBtnList.GetButtonText(5));
                int sumOfSnake = int.Parse(panBtnList.GetButtonText(6));

                if (seltogSnakeLocks.togSelections[1].isOn)
                {
                    sumOfSnake = num + numOfSnakeB;
                    panBtnList.SetButtonText(6, sumOfSnake.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }

                else if (seltogSnakeLocks.togSelections[2].isOn)
                {
                    // Total locked: snake level 2 absorbs the change, and level 1 is cut to the
                    // total if the input exceeds it.
                    if (num <= sumOfSnake)
                    {
                        int newSnakeB = sumOfSnake - num;
                        panBtnList.SetButtonText(5, newSnakeB.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(5, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, sumOfSnake.ToString());
                    }
                }

                else
                {
                    sumOfSnake = num + numOfSnakeB;
                    panBtnList.SetButtonText(6, sumOfSnake.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }
            }

            else if (panBtnList.btnClickedID == 5)
            {
                int numOfSnakeA = int.Parse(panBtnList.GetButtonText(4));
                int sumOfSnake = int.Parse(panBtnList.GetButtonText(6));

                if (seltogSnakeLocks.togSelections[0].isOn)
                {
                    sumOfSnake = num + numOfSnakeA;
                    panBtnList.SetButtonText(6, sumOfSnake.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }

                else if (seltogSnakeLocks.togSelections[2].isOn)
                {
                    if (num <= sumOfSnake)
                    {
                        int newSnakeA = sumOfSnake - num;
                        panBtnList.SetButtonText(4, newSnakeA.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(4, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, sumOfSnake.ToString());
                    }
                }

                else
                {
                    sumOfSnake = num + numOfSnakeA;
                    panBtnList.SetButtonText(6, sumOfSnake.ToString());
                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }
            }

            else if (panBtnList.btnClickedID == 6)
            {
                int numOfSnakeA = int.Parse(panBtnList.GetButtonText(4));
                int numOfSnakeB = int.Parse(panBtnList.GetButtonText(5));

                // New snake total with level 1 locked: level 2 takes the difference, and a total
                // below level 1 is raised to level 1.
                if (seltogSnakeLocks.togSelections[0].isOn)
                {
                    if (num >= numOfSnakeA)
                    {
                        int newSnakeB = num - numOfSnakeA;
                        panBtnList.SetButtonText(5, newSnakeB.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(5, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, numOfSnakeA.ToString());
                    }
                }

                else if (seltogSnakeLocks.togSelections[1].isOn)
                {
                    if (num >= numOfSnakeB)
                    {
                        int newSnakeA = num - numOfSnakeB;
                        panBtnList.SetButtonText(4, newSnakeA.ToString());
                        panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                    }
                    else
                    {
                        panBtnList.SetButtonText(4, "0");
                        panBtnList.SetButtonText(panBtnList.btnClickedID, numOfSnakeB.ToString());
                    }
                }

                else
                {
                    // Random split of the snake total, as for ladders: level 1 is drawn from
                    // 0..num.
                    int newSnakeA = Random.Range(0, num + 1);
                    int newSnakeB = num - newSnakeA;

                    panBtnList.SetButtonText(4, newSnakeA.ToString());
                    panBtnList.SetButtonText(5, newSnakeB.ToString());

                    panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
                }
            }
        }

        else 
        {
            // Remaining buttons are height (0) and the four sign counts (7 to 10); only height has
            // a ceiling, and an over-large height is replaced by the maximum after a warning.
            if(panBtnList.btnClickedID == 0 && num > GameSettings.maxGameboardsHeight)
            {
                string val = GameSettings.maxGameboardsHeight.ToString();
                string msg = "Maximum gameboard height is " + val + ".\nAre you really want to make a gameboard\nhigher than this? :-)";
                infoText.SetTargetObject(anchorBelow);
                infoText.DisplayText(msg, 0, 5, BlinkText.TextAnchoredPos.center);

                num = GameSettings.maxGameboardsHeight;
            }

            panBtnList.SetButtonText(panBtnList.btnClickedID, num.ToString());
        }
    }

    /// <summary>
    /// Clears both levels and both totals at once, which keeps total = level 1 + level 2 true.
    /// </summary>
    public void ZeroTransporter()
    {
        panBtnList.SetButtonText(1, "0");
        panBtnList.SetButtonText(2, "0");
        panBtnList.SetButtonText(3, "0");
        panBtnList.SetButtonText(4, "0");
        panBtnList.SetButtonText(5, "0");
        panBtnList.SetButtonText(6, "0");
    }

    /// <summary>
    /// Clears the four sign counts on buttons 7 to 10.
    /// </summary>
    public void ZeroBonusAndTraps()
    {
        panBtnList.SetButtonText(7, "0");
        panBtnList.SetButtonText(8, "0");
        panBtnList.SetButtonText(9, "0");
        panBtnList.SetButtonText(10, "0");
    }

    /// <summary>
    /// Suggests ladder and snake counts from the board height alone; the width product is computed
    /// but not used.
    /// </summary>
    public void SuggestNumOfTransporter()
    {

        int gbHeight = int.Parse(panBtnList.GetButtonText(0));
        
        // The dropdown index maps to a width: index 0 is 4 tiles, 1 is 5 and 2 is 6.
        int gbWidth = drpdwn_GbWidth.value + 4;

        int nTiles = gbWidth * gbHeight;
        // Decimal Math.Round defaults to banker's rounding, so halves go to the even number:
        // height 9 gives 4.5, which becomes 4, and height 7 gives 3.5, which becomes 4.
        int nTransporter = (int)System.Math.Round((decimal)gbHeight / 2);

        int nLadderA = 0;
        // Very short boards get fewer kinds: height 1 gives 0 for both levels, and height 2 gives
        // level 1 = 1 and level 2 = 0.
        if (gbHeight > 1)
        {
            nLadderA = nTransporter;
        }
        int nLadderB = 0;
        if (gbHeight > 2)
        {
            nLadderB = nTransporter;
        }
        int nLadderTotal = nLadderA + nLadderB;

        int nSnakeA = 0;
        if (gbHeight > 1)
        {
            nSnakeA = nTransporter;
        }
        int nSnakeB = 0;
        if (gbHeight > 2)
        {
            nSnakeB = nTransporter;
        }
        int nSnakeTotal = nSnakeA + nSnakeB;


        panBtnList.SetButtonText(1, nLadderA.ToString());
        panBtnList.SetButtonText(2, nLadderB.ToString());
        panBtnList.SetButtonText(3, nLadderTotal.ToString());
        panBtnList.SetButtonText(4, nSnakeA.ToString());
        panBtnList.SetButtonText(5, nSnakeB.ToString());
        panBtnList.SetButtonText(6, nSnakeTotal.ToString());
    }

    /// <summary>
    /// Suggests one shared count for all four sign types from the height; the width product is
    /// unused here too.
    /// </summary>
    public void SuggestNumberOfBat()
    {
        int gbHeight = int.Parse(panBtnList.GetButtonText(0));

        int gbWidth = drpdwn_GbWidth.value + 4;

        int nTiles = gbWidth * gbHeight;
        // Uses the same half-height rounding as SuggestNumOfTransporter, so height 9 puts 4 on
        // each of buttons 7 to 10.
        int nBonusAndTraps = (int)System.Math.Round((decimal)gbHeight / 2);

        panBtnList.SetButtonText(7, nBonusAndTraps.ToString());
        panBtnList.SetButtonText(8, nBonusAndTraps.ToString());
        panBtnList.SetButtonText(9, nBonusAndTraps.ToString());
        panBtnList.SetButtonText(10, nBonusAndTraps.ToString());

    }

    /// <summary>
    /// Sets the colour toggles for the chosen dropdown entry. For entries 0 and 2 the toggles are
    /// locked and filled in automatically; entry 1 unlocks them for manual choice and keeps their
    /// current states.
    /// </summary>
    public void OnTileColorDropdownChanged(int val)
    {
        // Every colour toggle is switched on and locked.
        if (val == 0)
        {
            PanelEngine.SetCGInteractibilityAndRaycastBlockability(cg_TogsParent, false);
            for (int iter = 0; iter < tog_ColorList.Length; iter++)
            {
                tog_ColorList[iter].isOn = true;
            }
        }
        else if (val == 2)
        {
            //exclude players which cannot be selected. (i.e. chatmode players)
            GameSettings.playersSelected = GameSettings.players.theList.FindAll(x => 
            {
                // Only players flagged as selected are kept; the result is stored globally and
                // GetColorList reads it later.
                return (x.isSelected == true);
            });

            PanelEngine.SetCGInteractibilityAndRaycastBlockability(cg_TogsParent, false);
            // The loop covers colour ids 0 to 5, so tog_ColorList must hold at least six toggles;
            // each toggle shows whether some selected player has that colour.
            for (int iter = 0; iter < 6; iter++)
            {
                bool contains = GameSettings.playersSelected.Exists(x => x.playerColorID == iter);
                if (contains)
                    tog_ColorList[iter].isOn = true;
                else
                    tog_ColorList[iter].isOn = false;
            }
        }
        else if (val == 1)
        {
            // Only unlocks the toggles; their states stay as the previous mode left them.
            PanelEngine.SetCGInteractibilityAndRaycastBlockability(cg_TogsParent, true);
        }
    }

    /// <summary>
    /// Parsing comes first so GboNumberSettings holds the current height before it is copied into
    /// GameSettings.
    /// </summary>
    public void OnButtonGenerateClicked()
    {
        GetInputsFromButtons();
        GetColorPatternSelection();
        GetColorList();

        // A board is created only if at least one tile colour results; otherwise a warning appears
        // and nothing else changes.
        if (colorList.Count > 0)
        {
            // Width comes straight from the dropdown, not from GboNumberSettings, because it has
            // no button.
            GameSettings.nTileX = drpdwn_GbWidth.value + 4;
            Debug.Log("GameSettings.nTileX :" + GameSettings.nTileX.ToString());
            GameSettings.nTileY = GboNumberSettings[NumberVarsInNewGbPanel.GbHeight];
            panEditGb.OpenPanel(panNav, panNav.id, -1, PnlEditGameBoard.DisplayMode.Create);
        }
        else
        {
            infoText.SetTargetObject(anchorBelow);
            infoText.DisplayText("No tile color is selected.\n" + "Please select some colors.", 0, 3, BlinkText.TextAnchoredPos.center);

        }
    }


    /// <summary>
    /// Builds colorList from the current colour mode: all colour indices, only the indices whose
    /// toggles are on, or the colour ids of the players in GameSettings.playersSelected. Any other
    /// mode leaves the list empty.
    /// </summary>
    private void GetColorList()
    {
        colorList = new List<int>();

        if (GetColorModeSelection() == GameSettings.TileColorMode.All)
        {
            for (int iter = 0; iter < tog_ColorList.Length; iter++)
            {
                colorList.Add(iter);
            }
        }
        else if (GetColorModeSelection() == GameSettings.TileColorMode.UserSelected)
        {
            for (int iter = 0; iter < tog_ColorList.Length; iter++)
            {
                if (tog_ColorList[iter].isOn)
                    colorList.Add(iter);
            }
        }
        else if (GetColorModeSelection() == GameSettings.TileColorMode.BasedOnPlayers)
        {
            // With no selected players the list stays empty, which makes Generate show its
            // warning.
            if (GameSettings.playersSelected.Count > 0)
            {
                for (int iter = 0; iter < 6; iter++)
                {
                    bool contains = GameSettings.playersSelected.Exists(x => x.playerColorID == iter);
                    if (contains)
                        colorList.Add(iter);
                }
            }
        }
    }


    /// <summary>
    /// Translates the pattern dropdown index through GameSettings.colorPatternINTDict and stores
    /// the result in colorPattern.
    /// </summary>
    private void GetColorPatternSelection()
    {
        colorPattern = GameSettings.colorPatternINTDict[drpdwn_TileColorPattern.value];
    }

    /// <summary>
    /// Translates the colour dropdown index through GameSettings.colorModeINTDict; GetColorList
    /// calls this again for each comparison.
    /// </summary>
    private GameSettings.TileColorMode GetColorModeSelection()
    {
        return GameSettings.colorModeINTDict[drpdwn_TileColors.value];
    }

    /// <summary>
    /// Raised by the input box on empty input; the warning is anchored below the input field.
    /// </summary>
    private void ThrowEmptyInputWarning()
    {
        infoText.SetTargetObject(inpForm.content.gameObject);
        infoText.DisplayText("Input Error. Please enter a positive number.", BlinkText.TextAnchoredPos.below);
    }


    /// <summary>
    /// Raised by the input box when FilterNumberInput rejects the text; it shows the same message
    /// as the empty-input case.
    /// </summary>
    private void ThrowInvalidInputWarning()
    {
        infoText.SetTargetObject(inpForm.content.gameObject);
        infoText.DisplayText("Input Error. Please enter a positive number.", BlinkText.TextAnchoredPos.below);
    }

}
