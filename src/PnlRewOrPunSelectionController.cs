/*
 * Runs a list panel of punishment entries that mirrors GameSettings.rewOrPuns.theList index for
 * index. Start fills the list from the saved entries, then subscribes to the list's add, delete,
 * rename and selection events so that each change is written into that shared list. The list is
 * saved when the panel closes, but only if the list reports a change. Creating and editing both go
 * through the shared input-box panel, which gets handlers for OK, cancel and empty input each time
 * it opens. The createNew flag records whether OK came from creation, so OnPanelFreed knows which
 * item to highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ToggleGroup))] // .. since I set a scrollrect content's to MaintainChildXXX

[RequireComponent(typeof(PnlBidirectionController))]
[RequireComponent(typeof(PanelListItemController))]
public class PnlRewOrPunSelectionController : MonoBehaviour
{
    private PnlOneDirectionBackController panNav;
    private PanelListItemController panList;
    public GameObject panInput;
    public GameObject itemContainer;

    public BlinkText infoText;
    private PanelInputBoxController inpForm;
    /// <summary>
    /// Set true when OK confirms a new entry. Cleared on cancel, when an edit is opened, and at the
    /// end of every OnPanelFreed.
    /// </summary>
    private bool createNew;
    public Animator binAnim;

    // EventTrigger
    public GameObject headerTitleBackgr;
    public EventTrigger eventTrigger_headerTitleBackgr;
    // game-audio
    public GameAudio gAud;
    /// <summary>
    /// Multiplier read when each item sound plays, not when the listener is attached, so changing
    /// it affects every existing item. It is 0 between the select-all toggle's before and after
    /// events, so item sounds fired in between play silently.
    /// </summary>
    private float sfxClickVolume =1f;
    private float lastVertNormPos = 1f;

    // leaves ornament
    public CanvasGroup cgLeavesOrnament;
    // Use this for initialization

    private void Start()
    {
        this.panNav = base.gameObject.GetComponent<PnlOneDirectionBackController>();
        this.panList = base.gameObject.GetComponent<PanelListItemController>();
        this.inpForm = this.panInput.GetComponent<PanelInputBoxController>();

        // 1. add items (from saved file)
        this.panList.ItemAdded += this.AddSoundEffectsToListItem;
        // Only the sound hooks are attached while the saved entries are loaded. They are removed
        // before OnItemAdded is subscribed, so loaded entries are not appended to theList a second
        // time.
        if (GameSettings.rewOrPuns.theList.Count > 0)
        {
            foreach (RewardOrPunishment x in GameSettings.rewOrPuns.theList)
            {
                this.panList.AddItemObject(x, false, false);
            }
        }
        this.panList.ItemAdded -= this.AddSoundEffectsToListItem;
        this.panList.InitAfterSavedItemsLoaded();

        // reset scroll view vertical normalized-position
        this.panList.scrollRect.verticalNormalizedPosition = 1f;

        //----
        this.panList.ButtonCreateNewClicked += this.OpenInputPanelForCreatingNewRewPun;
        this.panList.ButtonInListClicked += this.OpenInputPanelForEditingItem;

        this.panList.ItemAdded += this.OnItemAdded;
        this.panList.ItemDeleted += this.OnItemDeleted;
        this.panList.ItemNameChanged += this.OnItemNameChanged;
        // The list index is used directly as the theList index, which relies on the two lists
        // keeping the same order.
        this.panList.SelectionChanged += (bool val, int i) => { GameSettings.rewOrPuns.theList[i].isSelected = val; };

        this.panList.ModeDeleteActivated += this.OnModeDeleteActivated;
        this.panList.btnDeleteAll.onClick.AddListener(delegate {
            this.infoText.StopBlinkAnimation();
        });
        this.panList.TogSelectAllItemBeforeValueChanged += (bool x) => {
            this.sfxClickVolume = 0f;
        };
        this.panList.TogSelectAllItemAfterValueChanged += (bool x) => {
            this.sfxClickVolume = 1f;
        };

        this.panNav.PanelOpened += this.OnPanelOpened;
        this.panNav.PanelClosed += this.OnPanelClosed;
        this.panNav.PanelFreed += this.OnPanelFreed;
        
        // click-event
        EventTrigger.Entry entry_PointerClick = new EventTrigger.Entry();
        // Fires on a click of the header background and shows the item count.
        entry_PointerClick.eventID = EventTriggerType.PointerClick;
        // Uses the same count display as OnPanelOpened; the event data argument is ignored.
        entry_PointerClick.callback.AddListener(this.DisplayNumberOfTaskInfo);
        this.eventTrigger_headerTitleBackgr.triggers.Add(entry_PointerClick);
    }

    /// <summary>
    /// The new ID equals the current entry count, so with 4 entries the new one gets ID 4.
    /// Appending to theList is left to the ItemAdded event, which OnItemAdded handles.
    /// </summary>
    public void CreateNewItem()
    {
        string reward_or_punishment = this.inpForm.GetContent();
        int itemID = GameSettings.rewOrPuns.theList.Count;

        RewardOrPunishment rOrp = new RewardOrPunishment(reward_or_punishment, true, itemID);

        this.panList.AddItemObject(rOrp, true, false);
    }

    /// <summary>
    /// New entries are forced to selected before being appended, so they count toward the selected
    /// total.
    /// </summary>
    private void OnItemAdded(SelectableObjectWithIdentifier p, ObjectItemController o)
    {
        RewardOrPunishment rOrp = (RewardOrPunishment)p;
        rOrp.isSelected = true; // default

        AddSoundEffectsToListItem(p, o);
        GameSettings.rewOrPuns.theList.Add(rOrp);
    }
    
    private void AddSoundEffectsToListItem(SelectableObjectWithIdentifier p, ObjectItemController o)
    {
        o.button.onClick.AddListener(delegate {
            this.gAud.PlayClick02Sound(0f, this.sfxClickVolume);
        });
              
        o.togSelect.onValueChanged.AddListener(delegate (bool x) {
            this.gAud.PlayClick02Sound(0f, this.sfxClickVolume);
        });
        
        // The highlight sound plays at twice the click volume: 2 normally, and 0 while select-all
        // is muting.
        o.ItemHighlighted += (ObjectItemController x) => {
            this.gAud.PlayBlobSound(0f, 2f * this.sfxClickVolume);
        };
    }
    
    /// <summary>
    /// Ignored in delete mode, where tapping an item deletes it. Clearing createNew makes
    /// OnPanelFreed highlight the clicked item instead of the last one.
    /// </summary>
    private void OpenInputPanelForEditingItem(int i)
    {
        if (!this.panList.deleteMode)
        {
            this.SetCreateNewToFalse();
            SelectableObjectWithIdentifier rOrp = GameSettings.rewOrPuns.theList[i];

            string itemName = rOrp.name;

            this.inpForm.content.lineType = InputField.LineType.MultiLineNewline;
            this.inpForm.SetCharacterLimit(GameSettings.charLimTaskContent);
            this.inpForm.OpenPanel(this.panNav, "Edit Punishment", itemName, PanelInputBoxController.MasterPanelMode.Freezed, this.FilterInputForEditingRewPunName);
            this.inpForm.EmptyInputHandler += this.ThrowEmptyInputWarning;
            this.inpForm.ButtonOkClicked += this.ChangeItemName;

        }
    }

    private bool FilterInputForNewRewPunName(string s)
    {
        return true;
    }

    private bool FilterInputForEditingRewPunName(string s)
    {
        return true;
    }

    /// <summary>
    /// Uses the clickedItemID stored by the list when the item was tapped. The list then raises
    /// ItemNameChanged, and OnItemNameChanged copies the new name into theList.
    /// </summary>
    private void ChangeItemName()
    {
        string newName = this.inpForm.GetContent();
        this.panList.ChangeItemName(this.panList.clickedItemID, newName);
    }

    private void OnItemNameChanged(int i, string n)
    {
        RewardOrPunishment rOrp = GameSettings.rewOrPuns.theList[i];
        rOrp.name = n;
    }

    /// <summary>
    /// Removing the same index from theList keeps it aligned with the displayed list.
    /// </summary>
    private void OnItemDeleted(int i)
    {
        GameSettings.rewOrPuns.theList.RemoveAt(i);
        this.ShakeBin();
        this.PlayItemDeletedSound();
    }

    private void ShakeBin()
    {
        this.binAnim.SetTrigger("shake");
    }

    private void OpenInputPanelForCreatingNewRewPun()
    {   
        // A new entry is allowed only while the displayed count is below
        // GameSettings.maxNumOfGameboards. Otherwise a message is shown centered on the list.
        if (this.panList.objectList.Count < GameSettings.maxNumOfGameboards)
        {
            this.inpForm.content.lineType = InputField.LineType.MultiLineNewline;

            this.inpForm.OpenPanel(this.panNav, "Enter a Punishment:", string.Empty, PanelInputBoxController.MasterPanelMode.Freezed, this.FilterInputForNewRewPunName);
            // CreateNewItem is subscribed before SetCreateNewToTrue, so the item exists before the
            // flag is raised.
            this.inpForm.ButtonOkClicked += this.CreateNewItem;
            this.inpForm.ButtonOkClicked += this.SetCreateNewToTrue;
            this.inpForm.EmptyInputHandler += this.ThrowEmptyInputWarning;
            this.inpForm.ButtonCancelClicked += this.SetCreateNewToFalse;

        }
        else
        {
            this.infoText.SetTargetObject(this.panList.gameObject);
            this.infoText.DisplayText("Cannot create new item. \nYou've reached the maximum allowable\n number of punishments in the list.", 0f, 3f, BlinkText.TextAnchoredPos.center);
        }

    }
    
    private void OnPanelClosed()
    {
        this.lastVertNormPos = this.panList.scrollRect.verticalNormalizedPosition;
        // Skips writing the save file when neither the selection nor the list content changed.
        if (this.panList.selectionChanged || this.panList.listChanged)
        {
            GameSettings.SaveRewOrPuns();
        }
        
        this.infoText.StopBlinkAnimation();
    }
    
    /// <summary>
    /// Each opening resets the list state, scrolls to the top and shows the entry counts.
    /// </summary>
    private void OnPanelOpened(PanelStandAloneController ps, int i)
    {
        this.cgLeavesOrnament.alpha = 1f;

        this.panList.ResetParameters();
        this.panList.ScrollViewToTop();

        this.DisplayNumberOfTaskInfo(null);

        this.inpForm.EmptyInputHandler += this.ThrowEmptyInputWarning;

        AdManager.instance.HideBannerAdBottom();
        AdManager.instance.HideBannerAdTop();
    }

    private void OnPanelFreed()
    {
        // A clickedItemID of -1 means no item was tapped, i.e. the input panel came from the
        // create button. The last item is highlighted only if OK actually created one.
        if(this.panList.clickedItemID == -1)
        {
            if (this.createNew)
            {
                this.panList.HighlightLastItem();
            }
        } else
        {
            this.panList.HighlightClickedItem();
        }

        this.createNew = false;
    }

    private void SetCreateNewToTrue()
    {
        this.createNew = true;
    }

    private void SetCreateNewToFalse()
    {
        this.createNew = false;
    }
    
    private void ThrowEmptyInputWarning()
    {
        this.infoText.SetTargetObject(this.inpForm.content.gameObject);
        this.infoText.DisplayText("Please enter a text", BlinkText.TextAnchoredPos.below);
    }
    
    private void OnModeDeleteActivated(bool val)
    {
        if (val)
        {
            this.infoText.SetTargetObject(this.panList.gameObject);
            this.infoText.DisplayText("Tap item to delete", BlinkText.TextAnchoredPos.center);
        }
        else
        {
            this.infoText.StopBlinkAnimation();
        }
    }

    /// <summary>
    /// With 5 entries of which 3 are selected, this shows "Number of punishments: 5" over
    /// "(selected: 3)".
    /// </summary>
    private void DisplayNumberOfTaskInfo(BaseEventData bed)
    {
        this.infoText.SetTargetObject(this.headerTitleBackgr);
        int totItems = GameSettings.rewOrPuns.theList.Count;
        int totSelected = GameSettings.rewOrPuns.theList.FindAll(x => x.isSelected == true).Count;
        string infoTotItems = "Number of punishments: " + totItems.ToString();
        string infoSelected = "(selected: " + totSelected.ToString() + ")";
        this.infoText.DisplayText(infoTotItems + "\n" + infoSelected);
    }

    private void PlayItemDeletedSound()
    {
        this.gAud.PlayTrashEnteredIntoBinSound(0f, this.sfxClickVolume);
    }
}
