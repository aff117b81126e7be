/*
 * Runs the wardrobe screen where head, body and feet accessories are previewed, bought and
 * equipped on the monster. Start loads each slot's accessories into accessoryMap, lays out the
 * view and seeds showIndexMap from the gear already worn; other methods assume that setup has run.
 * showIndexMap holds each slot's previewed accessory index, negative for none, and view positions
 * are that index plus one, with position 0 meaning none. Previews call ApplyAccessory with false,
 * while ChangeAccessory and BackToPreviousAccessory apply with true. After changes,
 * CheckForRareItem toggles set effects and the multiplier methods update ADM state and text.
 */
using DG.Tweening;
using GameDataEditor;
using System.Collections;
using System.Collections.Generic;
using TouchScript;
using UnityEngine;
using UnityEngine.UI;

public class WardrobeController : EMonoBehaviour {

    /// <summary>
    /// Keys read from the ShowRewardItem message.
    /// </summary>
    private const string RAREITEM_TYPE = "TYPE";
    private const string RAREITEM_NAME = "NAME";

    /// <summary>
    /// Animator bool set on wardrobe buttons; BUTTON plus a type name, or RESET, is matched against
    /// button names by ButtonGameObject.
    /// </summary>
    private const string BUTTON_PRESSED = "PressedHold";
    private const string BUTTON = "Btn";
    private const string RESET = "Reset";

    /// <summary>
    /// Head = 0, Body = 1, Feet = 2; ShowMultiplier and UnlockedItemCount cast 0 to 2 to this enum,
    /// so the order matters.
    /// </summary>
    public enum ItemType { Head, Body, Feet }

    /// <summary>
    /// Filled by view.PlaceItems in Start and reused for every later LoadImages and
    /// ResizeTransform.
    /// </summary>
    private List<RectTransform> transforms = new List<RectTransform>();

    private UIWardrobeView view;

    private float size;

    private GameManager gameManager;

    private ADMController admController;

    private Dictionary<ItemType, List<Sprite>> spriteMap = new Dictionary<ItemType, List<Sprite>>();
    /// <summary>
    /// For each type, contentCount accessories in index order, so a list position equals the
    /// accessory index used with monsterGenerator.
    /// </summary>
    public Dictionary<ItemType, List<GDES_AccessoryData>> accessoryMap = new Dictionary<ItemType, List<GDES_AccessoryData>>();
    private Dictionary<ItemType, int> showIndexMap = new Dictionary<ItemType, int>();

    public GameObject[] btnWardrobe;

    private int rareItemCount;
    private int allItemCount;

    /// <summary>
    /// Dirty flags for UnlockedItemCount's cached counts, set when an item is unlocked or a reward
    /// is shown.
    /// </summary>
    private bool rareItemCountChanged         = true;
    private bool allItemCountChanged          = true;
    /// <summary>
    /// Starts as Head, the enum default, which Start relies on for its first layout.
    /// </summary>
    private ItemType currentType;

    /// <summary>
    /// Runs as a coroutine, yielding one frame per type before that type's accessories are read, so
    /// the whole setup spans at least three frames.
    /// </summary>
    private IEnumerator Start() {
        
        RegisterEvents(this);
        
        GDEDataManager.Init("gde_data", false);
        view = GetComponent<UIWardrobeView>();
        
        foreach(ItemType type in System.Enum.GetValues(typeof(ItemType))) {
            
            spriteMap.Add(type, new List<Sprite>(view.contentCount));
            accessoryMap.Add(type, new List<GDES_AccessoryData>(view.contentCount));
            
            yield return new WaitForEndOfFrame();
            
            for(int i = 0; i < view.contentCount; i++) {
                
                GDES_AccessoryData accessory = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(type), i);
                                
                accessoryMap[type].Add(accessory);
            }                    
        }

        if(view != null) {
            
            view.PlaceItems(transforms);
            view.LoadImages(accessoryMap[currentType], transforms);
            view.ResizeTransform(transforms, GetSize(currentType));
        }
        
        // Initial previews are the gear each slot currently wears.
        showIndexMap.Add(ItemType.Head, MonoSingleton<GameManager>.Instance.monsterGenerator.GetGearIndex(TypeToName(ItemType.Head)));
        showIndexMap.Add(ItemType.Body, MonoSingleton<GameManager>.Instance.monsterGenerator.GetGearIndex(TypeToName(ItemType.Body)));
        showIndexMap.Add(ItemType.Feet, MonoSingleton<GameManager>.Instance.monsterGenerator.GetGearIndex(TypeToName(ItemType.Feet)));

        int index = showIndexMap[ItemType.Head];
        
        // Plus one because view position 0 is the "None" entry.
        view.JumpToItem(index + 1);

        view.SetTextGem(MonoSingleton<GameManager>.Instance.gems);

        RareEffectsManager.instance.Initiaize();
        CheckForRareItem();

        // The parent is deactivated only after setup, so the screen starts hidden but initialized.
        transform.parent.gameObject.SetActive(false);
        messenger.Send(new Message("InitializeRareItem"));

        // admController is assigned only here, so InitializeMultiplierItem and every later
        // multiplier call depend on Start having reached this line.
        admController = ADMController.instance;
        
        InitializeMultiplierItem();

        Debug.Log("SHOW WARDROBE CONROLLER");
    }

    private void OnEnable() {
    }

    [Listen("UpdateIndices")]
    private void UpdateItemIndices(Message m) {
        UpdateItemIndices();
    }

    /// <summary>
    /// Switches to the slot named by TYPE, marks both counts dirty and previews the accessory whose
    /// sprite_name equals NAME; the loop does not stop on a match, so with duplicates the last one
    /// wins.
    /// </summary>
    [Listen]
    private void ShowRewardItem(Message m) {
        currentType = NameToType((string) m.Get<object>(RAREITEM_TYPE));
        rareItemCountChanged   = true;
        allItemCountChanged     = true;


        view.LoadImages(accessoryMap[currentType], transforms);
        view.ResizeTransform(transforms, GetSize(currentType));

        for(int i = 0; i < accessoryMap[currentType].Count; i++) {
            GDES_AccessoryData data = accessoryMap[currentType][i];
            if(data.sprite_name == (string) m.Get<object>(RAREITEM_NAME)) {
                view.JumpToItem(i + 1);
                ShowAccessory(i + 1);
            }
        }
    }

    /// <summary>
    /// Highlights the current slot's button and jumps to and previews its stored index, which
    /// ShowAccessory stores back unchanged.
    /// </summary>
    private void UpdateItemIndices() {
        ButtonGameObject(BUTTON + currentType.ToString());

        int index = showIndexMap[currentType];

        view.JumpToItem(index + 1);

        ShowAccessory(index + 1);
        view.SetTextGem(MonoSingleton<GameManager>.Instance.gems);
    }

    /// <summary>
    /// Takes a view position: 0 shows "None", price 0 and button status true; position 3 reads
    /// accessory 2.
    /// </summary>
    private void UpdateItemStatus(int index){
        if(index == 0){
            view.SetName("None");
            view.SetButtonStatus(true);
            view.SetPrice(0);
        } else {
            GDES_AccessoryData data = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(currentType), index-1);
            view.SetName(data.name);
            view.SetButtonStatus(data.unlocked);
            view.SetPrice(data.price);
        }
    }

    /// <summary>
    /// Commits each slot, refreshes the rare effect, highlights the reset button and recomputes the
    /// multiplier.
    /// </summary>
    public void BackToPreviousAccessory() {

        CheckPreviousItem(ItemType.Head);
        CheckPreviousItem(ItemType.Body);
        CheckPreviousItem(ItemType.Feet);
        
        CheckForRareItem();
        ButtonGameObject(RESET);

        admController.UpdateMultiplier();
    }

    /// <summary>
    /// An unlocked preview is applied permanently; a locked one is replaced by the worn gear index,
    /// which is written back into showIndexMap; a negative index is applied as is.
    /// </summary>
    private void CheckPreviousItem (ItemType type){
        GDES_AccessoryData item = null;
        
        if(showIndexMap[type] >= 0)
            item = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(type), showIndexMap[type]);

        if(item != null && item.unlocked) {
            MonoSingleton<GameManager>.Instance.monsterGenerator.ApplyAccessory(TypeToName(type), showIndexMap[type], true);
        } else {

            if(showIndexMap[type]  >= 0) {
                int index = MonoSingleton<GameManager>.Instance.monsterGenerator.GetGearIndex(TypeToName(type));
                showIndexMap[type] = index;
                MonoSingleton<GameManager>.Instance.monsterGenerator.ApplyAccessory(TypeToName(type), index, true);
            } else {
                
                MonoSingleton<GameManager>.Instance.monsterGenerator.ApplyAccessory(TypeToName(type), showIndexMap[type], true);
            }
            
        }
        
        CheckForMultiplierItem(type);
    }

    /// <summary>
    /// Activates the multiplier of the slot's item and passes its sprite name to ResetItemPerType,
    /// or RESET when the slot is empty; type.ToString() gives "Head", "Body" or "Feet".
    /// </summary>
    public void CheckForMultiplierItem (ItemType type){

        GDES_AccessoryData item = null;

        if(showIndexMap[type] >= 0) {
            item = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(type), showIndexMap[type]);
        }

        if(item != null) {
            admController.GetADM(item.sprite_name).isMultiplierActive = true;
            admController.ResetItemPerType(type.ToString(), item.sprite_name);
        } else {
            admController.ResetItemPerType(type.ToString(), RESET);
        }
    }

    private void InitializeMultiplierItem(){
        
        CheckForMultiplierItem(ItemType.Head);
        CheckForMultiplierItem(ItemType.Body);
        CheckForMultiplierItem(ItemType.Feet);

        admController.UpdateMultiplier();

    }

    /// <summary>
    /// Turns off the multiplier of every other accessory of that type whose name differs from id;
    /// "Head" has no case in NameToType but reaches Head through its default.
    /// </summary>
    public void ResetADM (string type, string id){

        for(int i = 0; i < view.contentCount; i++) {
            AccessoryDataMultiplier data = admController.GetADM(accessoryMap[NameToType(type)][i].sprite_name);

            if(data.itemType == type && data.name != id){
                data.isMultiplierActive = false;
            }
        }
    }


    /// <summary>
    /// A locked preview is bought only if affordable: gems are deducted, the item unlocked and the
    /// view refreshed, and nothing happens when gems are short. An unlocked preview, or none, is
    /// equipped and committed and the wardrobe is hidden through a ShowWardrobe message.
    /// </summary>
    public void BuyAccessory() {
        if  (showIndexMap[currentType] >= 0 ){
            GDES_AccessoryData data = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(currentType), showIndexMap[currentType]);

            if(!data.unlocked) {
                if(data.price <= MonoSingleton<GameManager>.Instance.gems) {
                    MonoSingleton<GameManager>.Instance.gems -= data.price;

                    data.unlocked = true;
                    
                    rareItemCountChanged   = true;
                    allItemCountChanged     = true;

                    UpdateItemStatus(showIndexMap[currentType] + 1);

                    view.LoadImages(accessoryMap[currentType], transforms);
                    view.SetTextGem(MonoSingleton<GameManager>.Instance.gems);
                }
            } else {

                ChangeAccessory(showIndexMap[currentType]);

                BackToPreviousAccessory();

                messenger.Send(new Message("ShowWardrobe", new object[] { "Show", false }));
            }
            
        } else {

            ChangeAccessory(showIndexMap[currentType]);

            BackToPreviousAccessory();

            messenger.Send(new Message("ShowWardrobe", new object[] { "Show", false }));
        }
        
    }

    /// <summary>
    /// Converts a view position to an accessory index, so position 0 stores -1, and previews it
    /// without committing.
    /// </summary>
    public void ShowAccessory(int index) {
        showIndexMap[currentType] = index - 1;
        MonoSingleton<GameManager>.Instance.monsterGenerator.ApplyAccessory(TypeToName(currentType), showIndexMap[currentType], false);

        UpdateItemStatus(index);
        CheckForRareItem();
        ShowMultiplier();
    }

    /// <summary>
    /// Takes an accessory index rather than a view position, hence the index + 1 passed to
    /// UpdateItemStatus.
    /// </summary>
    public void ChangeAccessory(int index) {
        MonoSingleton<GameManager>.Instance.monsterGenerator.ApplyAccessory(TypeToName(currentType), index, true);

        UpdateItemStatus(index + 1);

    }

    /// <summary>
    /// Expects the TypeToName strings "Top", "Body" or "Feet"; any other name selects Head.
    /// </summary>
    public void ChangeTarget(string name) {
        currentType = NameToType(name);

        view.LoadImages(accessoryMap[currentType], transforms);
        view.ResizeTransform(transforms, GetSize(currentType));
        

        UpdateItemIndices();
    }

    /// <summary>
    /// When all three slots are filled, multipliers sharing an admType are summed into one
    /// description. For example, head 0.1 and body 0.2 of one type with feet of another give a 0.3
    /// description plus the feet's own.
    /// </summary>
    private void ShowMultiplier () {

        string multiplier = string.Empty;
        AccessoryDataMultiplier[] data = new AccessoryDataMultiplier[3];

        int headIndex = showIndexMap[ItemType.Head];
        int bodyIndex = showIndexMap[ItemType.Body];
        int feetIndex = showIndexMap[ItemType.Feet];

        if(headIndex >= 0 ){
            GDES_AccessoryData item = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(ItemType.Head), headIndex);
            data[0] = admController.GetADM(item.sprite_name);
        }

        if(bodyIndex >= 0 ){
            GDES_AccessoryData item = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(ItemType.Body), bodyIndex);
            data[1] = admController.GetADM(item.sprite_name);
        }

        if(feetIndex >= 0 ){
            GDES_AccessoryData item = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(ItemType.Feet), feetIndex);
            data[2] = admController.GetADM(item.sprite_name);
        }




        // In the matching-pair branches the summed pair is described first, so a body and feet
        // match puts the head's text second.
        if(data[0] != null && data[1] != null && data[2] != null){

            if(data[0].admType == data[1].admType && data[1].admType == data[2].admType){
                float currentMulti = data[0].multiplier + data[1].multiplier + data[2].multiplier; 
                multiplier += admController.GetDescription(data[0].admType, currentMulti);
            } else if(data[0].admType == data[1].admType){
                float currentMulti = data[0].multiplier + data[1].multiplier;
                multiplier += admController.GetDescription(data[0].admType, currentMulti);
                multiplier += admController.GetDescription(data[2].admType, data[2].multiplier);
            } else if(data[1].admType == data[2].admType){
                float currentMulti = data[1].multiplier + data[2].multiplier;
                multiplier += admController.GetDescription(data[1].admType, currentMulti);
                multiplier += admController.GetDescription(data[0].admType, data[0].multiplier);
            } else if(data[0].admType == data[2].admType){
                float currentMulti = data[0].multiplier + data[2].multiplier;
                multiplier += admController.GetDescription(data[0].admType, currentMulti);
                multiplier += admController.GetDescription(data[1].admType, data[1].multiplier);
            } else {
                for (int m = 0; m < data.Length; m++) {
                    multiplier += admController.GetDescription(data[m].admType, data[m].multiplier);
                }
            }  
        } else {
            // With any slot empty, each filled slot is described separately in Head, Body, Feet
            // order.
            for(int type = 0; type < 3; type++){
                int indexType = showIndexMap[(ItemType)type];
                if(indexType >= 0) {
                    GDES_AccessoryData item = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName((ItemType)type), indexType);
                    AccessoryDataMultiplier adm = admController.GetADM(item.sprite_name);
                    multiplier += admController.GetDescription(adm.admType, adm.multiplier);
                }
            }

        }
    
        view.SetMultiplier(multiplier);

    }
    /// <summary>
    /// Sets PressedHold true on every button whose name contains the given text and false on the
    /// rest, so "BtnBody" highlights only buttons with that text in their names.
    /// </summary>
    public void ButtonGameObject(string name) {
        for(int i = 0; i < btnWardrobe.Length; i++) {
            if(btnWardrobe[i].name.Contains(name)){
                btnWardrobe[i].GetComponent<Animator>().SetBool(BUTTON_PRESSED, true);
            } else {
                btnWardrobe[i].GetComponent<Animator>().SetBool(BUTTON_PRESSED, false);
            }
        }
    }

    /// <summary>
    /// True only when all three previewed indices are equal and non-negative; 4, 4, 4 is true,
    /// while -1, -1, -1 is false.
    /// </summary>
    public bool isRareSetEquipped {
        get {
            return showIndexMap[ItemType.Head] == showIndexMap[ItemType.Body] &&
                   showIndexMap[ItemType.Head] == showIndexMap[ItemType.Feet] &&
                   showIndexMap[ItemType.Head] >= 0 &&
                   showIndexMap[ItemType.Body] >= 0 &&
                   showIndexMap[ItemType.Feet] >= 0;
        }
    }

    /// <summary>
    /// The set effect starts only when all three slots are filled, at least one item has rarity 1
    /// and all sprite names share the same prefix before '_'; every other case calls ResetRareFX
    /// with string.Empty.
    /// </summary>
    private void CheckForRareItem() {

        GDES_AccessoryData[] items = new GDES_AccessoryData[3];

        if (showIndexMap[ItemType.Head] >= 0)
            items[0] = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(ItemType.Head), showIndexMap[ItemType.Head]);

        if (showIndexMap[ItemType.Body] >= 0)
            items[1] = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(ItemType.Body), showIndexMap[ItemType.Body]);

        if (showIndexMap[ItemType.Feet] >= 0)
            items[2] = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(ItemType.Feet), showIndexMap[ItemType.Feet]);

        if (items[0] != null && items[1] != null && items[2] != null) {

            Debug.Log(items[0].sprite_name + "::" + items[0].rarity + " " +
                items[1].sprite_name + "::" + items[1].rarity + " " +
                items[2].sprite_name + "::" + items[2].rarity);

                if (items[0].rarity == 1 || items[1].rarity == 1 || items[2].rarity == 1) {
                
                // For example, "crown_a", "crown_b" and "crown_c" all compare as "crown".
                bool isSame = SplitName(items[0].sprite_name) == SplitName(items[1].sprite_name) && 
                              SplitName(items[1].sprite_name) == SplitName(items[2].sprite_name) && 
                              SplitName(items[2].sprite_name) == SplitName(items[0].sprite_name);

                if (isSame) {
                    RareEffectsManager.instance.ResetRareFX(RareData(items).name);
                    GameObject rareFX = RareEffectsManager.instance.GetRareFX(RareData(items).name);
                    rareFX.SetActive(true);
                    rareFX.GetComponent<RareEffectsBase>().Initialize();
                }                    
                else {
                    RareEffectsManager.instance.ResetRareFX(string.Empty);
                }
            } else {
                RareEffectsManager.instance.ResetRareFX(string.Empty);
            }
        } else {
            RareEffectsManager.instance.ResetRareFX(string.Empty);
        }
    }

    /// <summary>
    /// Returns the first rarity 1 item in Head, Body, Feet order, or null if none has it.
    /// </summary>
    private GDES_AccessoryData RareData(GDES_AccessoryData[] data) {
        for(int i = 0; i < data.Length; i++) {
            if(data[i].rarity == 1)
                return data[i];
        }

        return null;
    }

    /// <summary>
    /// Counts unlocked accessories across every type, or only rarity 1 ones when isRare is set,
    /// reading from monsterGenerator rather than accessoryMap. It recounts while either dirty flag
    /// is set and clears only the flag for the kind just counted, so the other kind still recounts
    /// on its next call.
    /// </summary>
    public int UnlockedItemCount(bool isRare = false) {


        if(rareItemCountChanged || allItemCountChanged) {

            int count = 0;

            for(int i = 0; i < accessoryMap.Count; i++) {
                ItemType type = (ItemType)i;

                for(int j = 0; j < view.contentCount; j++) {
                    GDES_AccessoryData data = MonoSingleton<GameManager>.Instance.monsterGenerator.GetAccessory(TypeToName(type), j);

                    if(data.unlocked) {
                        
                        if(isRare) {
                            if(data.rarity == 1)
                                count++;
                        }
                        else 
                            count++;
                    }
                }
            }

            if(isRare) {
                rareItemCount          = count;
                rareItemCountChanged   = false;
            }
            else {
                allItemCount        = count;
                allItemCountChanged = false;
            }

            return count;
        } else 
            return isRare ? rareItemCount : allItemCount; 
    }

    /// <summary>
    /// Returns the text before the first underscore; a name without one makes IndexOf return -1,
    /// and Substring then throws ArgumentOutOfRangeException.
    /// </summary>
    private string SplitName(string name) {
        int index = name.IndexOf('_');

        return name.Substring(0, index);
    }

    /// <summary>
    /// Size passed to view.ResizeTransform for each slot's items; 0 for any other value.
    /// </summary>
    private float GetSize(ItemType type) {
        switch(type) {
            case ItemType.Head:
                return 350;
            case ItemType.Body:
                return 150;
            case ItemType.Feet:
                return 200;
            default:
                return 0;
        }
    }

    /// <summary>
    /// These strings are the slot names passed to every monsterGenerator call, with Head mapped to
    /// "Top".
    /// </summary>
    private string TypeToName(ItemType type) {
        switch(type) {
            case ItemType.Head:
                return "Top";
            case ItemType.Body:
                return "Body";
            case ItemType.Feet:
                return "Feet";
            default:
                return "Top";
        }
    }

    /// <summary>
    /// Reverses TypeToName; any unknown name, including "Head", returns Head.
    /// </summary>
    private ItemType NameToType(string name) {
        switch(name) {
            case "Top":
                return ItemType.Head;
            case "Body":
                return ItemType.Body;
            case "Feet":
                return ItemType.Feet;
            default:
                return ItemType.Head;
        }
    }
}
