/*
 * Holds the score and dice options of the game-settings panel, keeps them in PlayerPrefs between
 * runs and copies them into the static GameSettings fields. Awake loads and clamps the stored
 * values. Start pushes them to GameSettings, wires the buttons and dropdowns, and then fires each
 * dropdown listener once so the illustration, the dice-source letters and the score buttons match
 * the loaded state. While the panel is open, the three health values live as text on buttons 0 to
 * 2 of PnlButtonInputList. Closing the panel parses them back, updates GameSettings and saves. A
 * difficulty preset derives the health values from the tile count of the selected game board and
 * locks the buttons; the user-defined choice unlocks them.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

// the # of variable is determined by the # of .psd layers + 1
// the order determines the class' savefile schema
public class PnlScoreSettings : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one exposed.
    /// </summary>
    public static PnlScoreSettings instance;
    /// <summary>
    /// Values 0 to 2 match the button indices that GetInputs reads for max health, health up and
    /// health down.
    /// </summary>
    public enum NumberVarsInScorePanel
    {
        MaxHealth = 0, HealthUp = 1, HealthDown = 2
    }

    // .. public
    private PnlOneDirectionBackController panNav;
    // .. inspector
    public PanelStandAloneController pnlGameSettings;   // drag gameSetting to this var
    public GameObject pnlInputForm;
    public GameObject anchorMiddle;
    public PnlButtonInputList panBtnList;
    public Dropdown dropdown_DiceType;
    public Dropdown dropdown_DiceSource;
    public Dropdown dropdown_GameDifficulty;
    
    public BlinkText infoText;
    public BlinkTextClickable infoText2;

    // .. private
    private PanelInputBoxController inpForm; 
    private PanelStandAloneController inpPanel;
    private GameSettings.GameMode gameMode;
    //game rule
    public Button btnScorePresets;
    public Button btnMaxHealthInfo;
    public Button btnAddHealthInfo, btnSubtrHealthInfo;
    public Button btnDiceSourceInfo;
    public GameObject maxHealthInfoParent; // for pnlInfoText1
    public GameObject addHealthInfoParent; // for pnlInfoText2
    public GameObject subtrHealthInfoParent; // for pnlInfoText3

    //illustrations
    public CanvasGroup cgOneDiceIllustration;
    public CanvasGroup cgTwoDiceIllustration;
    public CanvasGroup cgLeavesOrnament;

    // dice-source text below the dice-illustration
    public Text txtDiceSrcSingle;
    public Text txtDiceSrcDouble;

    /// <summary>
    /// Working copies of the settings, loaded in Awake and saved on close. The int fields are the
    /// dropdown indices.
    /// </summary>
    private int maxh;
    private int hplus;
    private int hmins;
    private int diceStyleInt;
    private int gameDifficultyInt;
    private int diceSourceInt;
    private int maxhDefault = 30;
    private int hplusDefault = 1;
    private int hminsDefault = 1;
    /// <summary>
    /// Not initialized, so it is 0, which the listeners treat as single dice. The dice-source
    /// default below is likewise 0, which the listeners treat as the computer source.
    /// </summary>
    private int diceStyleIntDefault;
    private int gameDifficultyIntDefault = 1;
    private int diceSourceIntDefault;


    /// <summary>
    /// Awake runs before any Start, so instance and the loaded values are ready before this or
    /// another script's Start uses them.
    /// </summary>
    void Awake()
    {
        PnlScoreSettings.instance = this;
        LoadPlayerPrefs();  // load setting from the last run
    }

    void Start()
    {
        // GameSettings receives the loaded values before any handler is wired.
        this.UpdateGameSettings();

        this.panNav = this.GetComponent<PnlOneDirectionBackController>();
        // Replaces any inspector-assigned value with the component on this same object.
        this.panBtnList = this.GetComponent<PnlButtonInputList>();
        this.inpForm = this.pnlInputForm.gameObject.GetComponent<PanelInputBoxController>();
        this.inpPanel = this.pnlInputForm.gameObject.GetComponent<PanelStandAloneController>();

        // --- event handlers
        this.panBtnList.ButtonClickHandler += this.OnButtonInputClicked;
        this.panNav.PanelClosed += this.OnPanelClosed;
        this.panNav.PanelOpened += this.OnPanelOpened;

        this.dropdown_DiceType.onValueChanged.AddListener(this.OnDiceTypeDropdownChanged);
        this.dropdown_GameDifficulty.onValueChanged.AddListener(this.OnGameDifficultyDropdownChanged);
        this.dropdown_DiceSource.onValueChanged.AddListener(this.OnDiceSourceDropdownChanged);
        this.btnAddHealthInfo.onClick.AddListener(this.ShowAddHealthInfo);
        this.btnMaxHealthInfo.onClick.AddListener(this.ShowMaxHealthInfo);
        this.btnSubtrHealthInfo.onClick.AddListener(this.ShowSubtrHealthInfo);
        this.btnDiceSourceInfo.onClick.AddListener(this.ShowDiceSourceInfo);
        this.btnScorePresets.onClick.AddListener(this.ShowScorePresetsInfo);

        this.SetDiceIllustration();
        this.UpdateDropdownValues();

        // trigger events
        this.dropdown_GameDifficulty.onValueChanged.Invoke(this.gameDifficultyInt);
        this.dropdown_DiceType.onValueChanged.Invoke(this.diceStyleInt);
        this.dropdown_DiceSource.onValueChanged.Invoke(this.diceSourceInt);
    }

    private void LoadPlayerPrefs()
    {
        // Math.Abs turns a negative stored value positive, so -5 becomes 5. A stored int.MinValue
        // would make Math.Abs throw OverflowException.
        this.maxh = Math.Abs(PlayerPrefs.GetInt("MaxHealth", this.maxhDefault));
        this.hplus = Math.Abs(PlayerPrefs.GetInt("HealthPlus", this.hplusDefault));
        this.hmins = Math.Abs(PlayerPrefs.GetInt("HealthMinus", this.hminsDefault));

        this.diceStyleInt = Math.Abs(PlayerPrefs.GetInt("DiceStyle", this.diceStyleIntDefault));
        // Clamps the dropdown indices: dice style and dice source to 0–1, difficulty to 0–3. For
        // example, a stored difficulty of 7 becomes 3 (user-defined).
        this.diceStyleInt = (this.diceStyleInt < 2) ? this.diceStyleInt : 1;
        this.gameDifficultyInt = Math.Abs(PlayerPrefs.GetInt("GameDifficulty", this.gameDifficultyIntDefault));
        this.gameDifficultyInt = (this.gameDifficultyInt < 4) ? this.gameDifficultyInt : 3;
        this.diceSourceInt = Math.Abs(PlayerPrefs.GetInt("DiceSource", this.diceSourceIntDefault));
        this.diceSourceInt = (this.diceSourceInt < 2) ? this.diceSourceInt : 1;
    }

    private void UpdateDropdownValues()
    {
        this.dropdown_DiceType.value = this.diceStyleInt;
        this.dropdown_GameDifficulty.value = this.gameDifficultyInt;
        this.dropdown_DiceSource.value = this.diceSourceInt;

        Debug.Log("Dropdown values updated!");
    }

    /// <summary>
    /// Writes the same keys that LoadPlayerPrefs reads, and PlayerPrefs.Save flushes them to
    /// storage.
    /// </summary>
    public void SavePlayerPrefs()
    {
        PlayerPrefs.SetInt("MaxHealth", this.maxh);
        PlayerPrefs.SetInt("HealthPlus", this.hplus);
        PlayerPrefs.SetInt("HealthMinus", this.hmins);
        PlayerPrefs.SetInt("DiceStyle", this.diceStyleInt);
        PlayerPrefs.SetInt("DiceSource", this.diceSourceInt);
        PlayerPrefs.SetInt("GameDifficulty", this.gameDifficultyInt);

        PlayerPrefs.Save();
    }

    private void OnPanelClosed()
    {
        // GetInputs must come first, or the stale field values would be pushed to GameSettings and
        // saved.
        this.GetInputs();
        this.UpdateGameSettings();
        this.SavePlayerPrefs();
        this.infoText.StopBlinkAnimation();
    }

    public void UpdateGameSettings()
    {
        GameSettings.scoreSettings.maxHealth = this.maxh;
        GameSettings.scoreSettings.healthPlus = this.hplus;
        GameSettings.scoreSettings.healthMinus = this.hmins;
        // The dictionaries are keyed by the dropdown index, which the clamping in LoadPlayerPrefs
        // keeps within range. Dice source is cast straight to its enum.
        GameSettings.diceStyle = GameSettings.dictDiceStyle[this.diceStyleInt];
        GameSettings.gameDifficulty = GameSettings.dictGameDifficulty[this.gameDifficultyInt];
        GameSettings.diceSource = (GameSettings.DiceSource)this.diceSourceInt;
    }

    // listener
    public void OnButtonInputClicked(int bid)
    {
        // The header is built from the button's btnInfo label. On OK, the text is written back
        // into the clicked button, but the fields change only when the panel closes.
        string header = "Enter " + this.panBtnList.btnInfo[bid] + ":";
        string currentText = this.panBtnList.GetButtonText(bid);
        this.inpForm.OpenPanel(this.panNav, header, currentText, PanelInputBoxController.MasterPanelMode.Freezed, this.FilterNumberInput);
        this.inpForm.InvalidInputHandler += this.ThrowInvalidInputWarning;
        this.inpForm.EmptyInputHandler += this.ThrowEmptyInputWarning;
        this.inpForm.ButtonOkClicked += this.SetButtonText;
    }

    /// <summary>
    /// Accepts only text that int.TryParse reads as a value of 0 or more. "12" passes, while "-3",
    /// "abc", "" and "2147483648" (which overflows int) fail.
    /// </summary>
    private bool FilterNumberInput(string n) // n = inpfld content
    {
        bool isNumber = int.TryParse(n, out int f);
        if (isNumber)
        {
            if (f >= 0)
            {
                return true;
            } else
            {
                return false;
            }
        } else
        {
            return false;
        }
    }

    private bool FilterMaxHealth(string n)  // n = inpfld content
    {
        return true;
    }

    private void GetInputs()
    {   // orders depend on how you build the game settings panel
        // Parsing the button texts depends on them holding integers, which the number filter and
        // SetButtonScoreText provide. Int32.Parse throws FormatException on anything else.
        this.maxh = Int32.Parse(this.panBtnList.GetButtonText(0));
        this.hplus = Int32.Parse(this.panBtnList.GetButtonText(1));
        this.hmins = Int32.Parse(this.panBtnList.GetButtonText(2));
        this.diceStyleInt = this.dropdown_DiceType.value;
        this.diceSourceInt = this.dropdown_DiceSource.value;
        this.gameDifficultyInt = this.dropdown_GameDifficulty.value;
    }

    private void SetButtonText()
    {
        // btnClickedID is the index the button list stored when the button was tapped.
        this.panBtnList.SetButtonText(this.panBtnList.btnClickedID, this.inpForm.GetContent());
    }

    private void SetButtonScoreText(int max, int plus, int min)
    {
        this.panBtnList.SetButtonText(0, max.ToString());
        this.panBtnList.SetButtonText(1, plus.ToString());
        this.panBtnList.SetButtonText(2, min.ToString());
    }

    // Listener invoked when game-difficulty dropdown value changed
    public void OnGameDifficultyDropdownChanged(int val)
    {
        // A value outside 0–3 leaves gameDifficulty unchanged but still runs the two calls below.
        if (val == 0)
        {
            GameSettings.gameDifficulty = GameSettings.GameDifficulty.Easy;
        }
        else if (val == 1)
        {
            GameSettings.gameDifficulty = GameSettings.GameDifficulty.Normal;
        }
        else if (val == 2)
        {
            GameSettings.gameDifficulty = GameSettings.GameDifficulty.Hard;
        }
        else if (val == 3)
        {
            GameSettings.gameDifficulty = GameSettings.GameDifficulty.UserDefined;
        }

        // Presets lock the score buttons and fill them in; user-defined (3) leaves them editable
        // and shows the user's own values.
        this.SetButtonScoringInteractivity(val);
        this.SetHealthScoringValues(val);
    }

    // Listener invoked when dice-type dropdown value changed
    private void OnDiceTypeDropdownChanged(int val)
    {
        if (val == 0) //SingleDice
        {
            GameSettings.diceStyle = GameSettings.DiceStyle.SingleDice;
        }
        else if (val == 1) //DoubleDice
        {
            GameSettings.diceStyle = GameSettings.DiceStyle.DoubleDice;
        }

        // Stored before SetDiceIllustration, because that method switches on this field rather
        // than on the argument.
        this.diceStyleInt = val;
        this.SetDiceIllustration();
    }

    // Listener invoked when dice-source dropdown value changed
    private void OnDiceSourceDropdownChanged(int val)
    {
        // The same letter is written under both illustrations, so it is correct whichever one is
        // visible.
        if (val == 0) //Use Computer random number
        {
            this.txtDiceSrcDouble.text = "C";
            this.txtDiceSrcSingle.text = "C";
            Debug.Log("Dice-Source Dropdown values changed. Source: Computer.");
        }
        else if (val == 1) //Use Manual Dice Roll
        {
            this.txtDiceSrcDouble.text = "M";
            this.txtDiceSrcSingle.text = "M";
            Debug.Log("Dice-Source Dropdown values changed. Source: Manual.");
        }

        this.diceSourceInt = val;
    }

    /// <summary>
    /// Empty and invalid input show the same message, anchored below the input field.
    /// </summary>
    private void ThrowEmptyInputWarning()
    {
        this.infoText.SetTargetObject(this.inpForm.content.gameObject);
        this.infoText.DisplayText("Input Error. Please enter a positive number.", BlinkText.TextAnchoredPos.below);
    }

    private void ThrowInvalidInputWarning()
    {
        this.infoText.SetTargetObject(this.inpForm.content.gameObject);
        this.infoText.DisplayText("Input Error. Please enter a positive number.", BlinkText.TextAnchoredPos.below);
    }

    private void ShowMaxHealthInfo()
    {
        this.infoText2.SetTargetObject(this.maxHealthInfoParent);
        this.infoText2.DisplayText("Player's maximum health.", BlinkTextClickable.TextAnchoredPos.center);
    }

    private void ShowAddHealthInfo()
    {
        this.infoText2.SetTargetObject(this.addHealthInfoParent);
        string infoText = "The amount of\nhealth added to a player\nwho lands on a tile whose\ncolor matches the player's\ncolor.";
        // The two float arguments are passed the same way for each info popup; only the text and
        // the target object change.
        this.infoText2.DisplayText(infoText, 0f, 8f, BlinkTextClickable.TextAnchoredPos.center);
    }

    private void ShowSubtrHealthInfo()
    {
        this.infoText2.SetTargetObject(this.subtrHealthInfoParent);
        string infoText = "The amount of\nhealth substracted from a\nplayer who lands on a tile\nwhose color differs from\nthe player's color.";
        this.infoText2.DisplayText(infoText, 0f, 8f, BlinkTextClickable.TextAnchoredPos.center);
    }

    private void ShowScorePresetsInfo()
    {
        this.infoText2.SetTargetObject(this.subtrHealthInfoParent);
        // Find returns the first selected board, or null when none is selected.
        GameBoardSummary gbSelected = GameSettings.gameBoardsSummary.theList.Find(g => g.isSelected == true);
        string infoText = "\n<b>Health Scoring Presets</b>\n" +
        "\nThe health scoring values associated\nwith each of the preset are calculated\n" +
        "based on the dimension (total number of\ntiles) of the currently selected game-\n" +
        "board only.\n" +
        "Since the difficulty of a game would\ndepend also on some other factors, the\n" +
        "name of the preset doesn't necessarily\n" +
        "imply the true level of difficulty of\na game played with the corresponding\n" +
        "preset.\n";
        if(gbSelected != null)
        {
            // For a board of height 6 and width 8, this line ends in "(6x8)".
            infoText += "\nCurrently selected gameboard:\n"+ gbSelected.name + " (" + gbSelected.height.ToString() + "x" + gbSelected.width.ToString() + ")\n";
        } else
        {
            infoText += "\nCurrently selected gameboard: <None>\n";
        }
        
        this.infoText2.DisplayText(infoText, 0f, 18f, BlinkTextClickable.TextAnchoredPos.center);
    }

    private void ShowDiceSourceInfo()
    {
        this.infoText2.SetTargetObject(this.subtrHealthInfoParent);
        string infoText = "\n<b>Dice Source Setting</b>\n" +
        "\nSelect 'manual' if you prefer to\nmanually roll your dice to determine\n" +
        "the number of steps a player should\n" +
        "take on his turn.\n" +
        "\nSelect 'computer' if you want to use\n" +
        "the computer in your device to generate\n" +
        "some random numbers (either one or two,\n" +
        "depending on your dice style setting),\neach ranged between 1 to 6, to replace\n" +
        "the manual dice-roll action.\n";

        this.infoText2.DisplayText(infoText, 0f, 16f, BlinkTextClickable.TextAnchoredPos.center);
    }

    private void SetDiceIllustration()
    {
        // A value other than 0 or 1 leaves both alphas as they were.
        switch (this.diceStyleInt)
        {
            case 0: //Single Dice
                this.cgOneDiceIllustration.alpha = 1f;
                this.cgTwoDiceIllustration.alpha = 0f;
                break;
            case 1: // Double Dice
                this.cgOneDiceIllustration.alpha = 0f;
                this.cgTwoDiceIllustration.alpha = 1f;
                break;
        }
    }

    private void SetHealthScoringValues(int val)    // val = 0 (easy), 1(normal), 2(hard), 3(custom)
    {
        // The user-defined choice shows the current field values, which are either the loaded ones
        // or those left by the last preset.
        if(val == 3)
        {
            // let users adjust it themselves
            this.SetButtonScoreText(maxh, hplus, hmins);
        } else
        {
            GameBoardSummary gbs = GameSettings.gameBoardsSummary.theList.Find(delegate (GameBoardSummary x) { return x.isSelected == true;});
            if (gbs!=null)
            {
                int h = gbs.height;
                int w = gbs.width;
                // Example with a 6x8 board, dim 48: easy gives floor(43.2) = 43 with +3/−1, normal
                // gives floor(33.6) = 33 with +1/−1, and hard gives 24 with +1/−3.
                int dim = h * w;

                switch (val)
                {
                    case 0: // easy
                        maxh = Mathf.FloorToInt(0.90f * dim); 
                        hplus = 3; hmins = 1; break;
                    case 1: // normal
                        maxh = Mathf.FloorToInt(0.70f * dim);
                        hplus = 1; hmins = 1; break;
                    case 2: // hard
                        maxh = Mathf.FloorToInt(0.50f * dim);
                        hplus = 1; hmins = 3; break;
                }

                // The fields are overwritten here too, but on close GetInputs rereads them from
                // the button texts anyway.
                this.SetButtonScoreText(maxh, hplus, hmins);

            } else
            {
                // auto-set-value do not work, since there's no selected gameboard yet.
            }
        }

    }

    private void SetButtonScoringInteractivity(int val)
    {
        // Only user-defined (3) lets the health buttons be edited; every preset locks all of them.
        if(val == 3)
        {
            foreach (Button x in this.panBtnList.buttons)
            {
                x.interactable = true;
            }
        }  else
        {
            foreach (Button x in this.panBtnList.buttons)
            {
                x.interactable = false;
            }
        }
    }

    private void OnPanelOpened(PanelStandAloneController ps, int i)
    {
        AdManager.instance.HideBannerAdBottom();
        AdManager.instance.HideBannerAdTop();

        this.cgLeavesOrnament.alpha = 1f;

        // always reset settings in this panel based on the difficulty-dropdown's value
        this.OnGameDifficultyDropdownChanged(this.dropdown_GameDifficulty.value);

        // prevPanel is set to the panel that opened this one.
        if(ps == this.pnlGameSettings)
        {
            this.panNav.prevPanel = ps;
        } else
        {
            this.panNav.prevPanel = ps;
        }
    }
}
