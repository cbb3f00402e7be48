/*
 * Shows one inventory panel at a time and scrolls its scrollbar from 0 up to 1 after each switch.
 * ToolSelection stores the index in PlayerManagment, resets that panel's scrollbar and starts
 * SideItemOpen, which swaps panels after a yield and sets IsScrolllerp. Update then moves the
 * value toward 1 until it clears that flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BottomToolSelection : MonoBehaviour {

    public static BottomToolSelection Instance;

    public GameObject[] InventoryPanelSelection;
    public Scrollbar[] InventoryPanelScroll;
    private Scrollbar scrollbarSidePanel;
    internal static bool IsScrollDelay = true;
    /// <summary>
    /// -1 matches no panel, so the first ToolSelection call from Start is never skipped.
    /// </summary>
    public int itemIndex = -1;

    void Awake() {
        Instance = this;
    }

    void Start() {
        scrollbarSidePanel = InventoryPanelScroll[0];
        ToolSelection(PlayerManagment.DressUpButtonSelectedIndex);
    }

    void Update() {
        if (PlayerManagment.IsScrolllerp) {
            // At 3 units per second, going from 0 to 1 takes about a third of a second.
            scrollbarSidePanel.value = Mathf.MoveTowards(scrollbarSidePanel.value, 1, Time.deltaTime * 3f);
            if (scrollbarSidePanel.value >= 0.99999) {
                PlayerManagment.IsScrolllerp = false;
            }
        }
    }

    public void ToolSelection(int toolIndex) {
        if (itemIndex == toolIndex) {
            return;
        }
        itemIndex = toolIndex;
        PlayerManagment.DressUpButtonSelectedIndex = toolIndex;
        PlayerManagment.IsScrolllerp = false;
        scrollbarSidePanel = InventoryPanelScroll[toolIndex];
        scrollbarSidePanel.value = 0;
        StartCoroutine(SideItemOpen());
    }

    IEnumerator SideItemOpen() {
        yield return new WaitForSeconds(0);
        for (int i = 0; i < InventoryPanelSelection.Length; i++) {
            if (InventoryPanelSelection[i].activeSelf) {
                InventoryPanelSelection[i].SetActive(false);
            }
        }
        InventoryPanelSelection[itemIndex].SetActive(true);
        PlayerManagment.IsScrolllerp = true;
    }
}
