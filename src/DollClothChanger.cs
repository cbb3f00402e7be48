/*
 * Dresses an on-screen doll from item indices kept in static fields of PlayerManagment and sprite
 * arrays in ArrayManager.Instance. Start either resets those indices or re-applies the saved
 * sprites, then shows either the dress or the top and jeans pair. Each ...Change method takes a
 * button's item index, stores it, and sends a copy of a template image from that button toward the
 * doll slot through SelectedImageTransform.DelayScaling. ActiveParticle turns a slot name into a
 * coroutine that sets visibility and plays that slot's particle effect.
 * PlayerManagment.IsItemChange is set by every Change method and cleared only by ActiveParticle,
 * so one change runs at a time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Each Image field below is a doll slot whose first child must carry a ParticleSystem, because the
/// particle coroutines call GetChild(0) on it.
/// </summary>
public class DollClothChanger : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so if more than one instance awakes, the last one is
    /// the one other scripts reach.
    /// </summary>
    public static DollClothChanger Instance;

    [Header("-----Dress-----")]
    public Image Dress;
    /// <summary>
    /// Each Basement object becomes the parent of that slot's flying copy once the copy has been
    /// placed over its button.
    /// </summary>
    public GameObject DressBasement;


    [Header("-----Top-----")]
    public Image Top;
    public GameObject TopBasement;

    [Header("-----Jeans-----")]
    public Image Jeans;
    public GameObject JeansBasement;

    [Header("-----Hair-----")]
    public Image Hair;
    public GameObject HairBasement;

    [Header("-----Shoes-----")]
    public Image Shoes;
    public GameObject ShoesBasement;

    [Header("-----NeckLess-----")]
    public Image NeckLess;
    public GameObject NeckLessBasement;

    [Header("-----Eairring-----")]
    public Image Earring;
    public GameObject EairringBasement;

    [Header("-----Mic-----")]
    public Image Mic;
    public GameObject MicBasement;

    [Header("-----Guitar-----")]
    public Image Guitar;
    public GameObject GuitarBasement;


    [Header("-------------------------------------------------")]
    [Space]
    public GameObject dressprefabs;
    /// <summary>
    /// Indexed by the same item index as ArrayManager.Instance.dressArray, and each entry needs at
    /// least one child, whose local position and x scale set where and how large the copy starts.
    /// The other ButtonPos arrays follow the same rule for their slots.
    /// </summary>
    public GameObject[] dressButtonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject topprefabs;
    public GameObject[] topButtonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject jeansprefab;
    public GameObject[] jeansbuttonPos;


    [Header("-----------------------")]
    [Space]
    public GameObject hairprefab;
    public GameObject[] hairbuttonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject shoesprefab;
    public GameObject[] shoesbuttonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject necklessprefab;
    public GameObject[] necklessbuttonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject earringprefab;
    public GameObject[] earringbuttonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject micprefab;
    public GameObject[] micbuttonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject guitarprefab;
    public GameObject[] guitarbuttonPos;

    [Header("-----------------------")]
    [Space]
    public GameObject DressArrange;
    public GameObject ShoesArrange;
    public GameObject TopJeansArrange;

    /// <summary>
    /// Its RectTransform localPosition is used as the shared screen point when the button and slot
    /// offsets are measured.
    /// </summary>
    public Canvas myCanvas;
    private void Awake()
    {
        // Runs before any Start, so the instance exists when other objects' Start methods look it
        // up.
        Instance = this;
    }
    // Use this for initialization
    void Start()
    {
        // The reset branch only writes indices and flags; it assigns no sprites, so the Images
        // keep whatever sprites they already have in the scene.
        if (PlayerManagment.IsDressUpReset)
        {
            // These indices must be valid for the matching ArrayManager arrays, because the else
            // branch on a later Start indexes with them directly. A value of -1 marks a slot that
            // the else branch skips.
            PlayerManagment.dressIndx = 0;
            PlayerManagment.hairIndx = 5;
            PlayerManagment.shoesIndx = 1;
            PlayerManagment.necklessIndx = -1;
            PlayerManagment.earringIndx = -1;

            // Top Jeans
            PlayerManagment.topIndx = 6;
            PlayerManagment.jeansIndx = 0;

            //Guitar Mic
            PlayerManagment.micIndx = 3;
            PlayerManagment.guitarIndx = 0;

            // Clearing IsItemChange here releases the one-change-at-a-time lock, and clearing
            // IsDressUpReset sends every later Start down the else branch.
            PlayerManagment.IsItemChange = false;
            PlayerManagment.IsJeans = true;
            PlayerManagment.IsDressUpReset = false;
        }
        else
        {
            // Dress, top, jeans, hair and guitar are indexed with no -1 check, so their indices
            // must always point into their arrays.
            Dress.sprite = ArrayManager.Instance.dressArray[PlayerManagment.dressIndx];
            
            Top.sprite = ArrayManager.Instance.topArray[PlayerManagment.topIndx];
            Jeans.sprite = ArrayManager.Instance.jeansArray[PlayerManagment.jeansIndx];
            
            Hair.sprite = ArrayManager.Instance.hairArray[PlayerManagment.hairIndx];
            Guitar.sprite = ArrayManager.Instance.guitarArray[PlayerManagment.guitarIndx];
            
            // Shoes, necklace, earring and mic are assigned only when their index is not -1; with
            // -1 the Image keeps its current sprite.
            if (PlayerManagment.shoesIndx != -1)
            {
                Shoes.sprite = ArrayManager.Instance.shoesArray[PlayerManagment.shoesIndx];
            }
            if (PlayerManagment.necklessIndx != -1)
            {
                NeckLess.sprite = ArrayManager.Instance.necklessArray[PlayerManagment.necklessIndx];
            }
            if (PlayerManagment.earringIndx != -1)
            {
                Earring.sprite = ArrayManager.Instance.earringArray[PlayerManagment.earringIndx];
            }
            if (PlayerManagment.micIndx != -1)
            {
                Mic.sprite = ArrayManager.Instance.micArray[PlayerManagment.micIndx];
            }
        }

        // The dress and the top and jeans pair are never shown together. Example: after a
        // TopChange, IsJeans is true, so on return the dress is hidden and Top and Jeans are
        // shown.
        if (PlayerManagment.IsJeans)
        {
            Dress.gameObject.SetActive(false);
            Top.gameObject.SetActive(true);
            Jeans.gameObject.SetActive(true);

        }
        else
        {
            Dress.gameObject.SetActive(true);
            Top.gameObject.SetActive(false);
            Jeans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Changes the dress in four steps: lock and store the index, prepare the template, measure the
    /// flight offset, then spawn, place and launch the copy. The other Change methods repeat these
    /// steps for their slots.
    /// </summary>
    public void DressChange(int dressIndex)
    {
        // Nothing in the change runs unless this call returns true; otherwise the tap is ignored
        // with no state touched.
        if(PhoenixNativeSystem.Instance.NotPlayingUntilRateUs())
        {
            // Tapping the dress already stored is ignored only while the dress is showing.
            // Example: dressIndx is 2 and IsJeans is true, so the dress is hidden; tapping dress 2
            // still runs the change and brings the dress back.
            if (PlayerManagment.dressIndx == dressIndex && Dress.gameObject.activeSelf)
            {
                return;
            }
            // A change already in flight blocks this one until ActiveParticle clears the flag.
            if (PlayerManagment.IsItemChange)
            {
                return;
            }

            // The lock and the new index are written before anything is spawned, so a second tap
            // in the same frame returns at the check above.
            PlayerManagment.IsItemChange = true;
            PlayerManagment.dressIndx = dressIndex;
            // The outfit flag flips now; DressParticle shows the dress and hides Top and Jeans
            // when the flight finishes.
            PlayerManagment.IsJeans = false;

            dressprefabs.GetComponent<Image>().sprite = ArrayManager.Instance.dressArray[PlayerManagment.dressIndx];
            // The template gets a uniform scale equal to the button child's x scale times
            // ResoluationWiseSet.Instance.scal; the copy's scale is set again after Instantiate
            // using the same expression.
            dressprefabs.GetComponent<RectTransform>().localScale = Vector3.one * dressButtonPos[PlayerManagment.dressIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x * ResoluationWiseSet.Instance.scal;

            Vector2 localPos;
            Vector2 DressPos;

            // Both calls project the same screen point into two different rects, so localPos minus
            // DressPos is the offset from the button to the dress slot. Example with unscaled,
            // unrotated rects: button at (100,0), slot at (-200,50), point (0,0) gives localPos
            // (-100,0) and DressPos (200,-50), so the offset is (-300,50).
            RectTransformUtility.ScreenPointToLocalPointInRectangle(dressButtonPos[PlayerManagment.dressIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Dress.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out DressPos);

            GameObject myDress = Instantiate(dressprefabs);
            // Parenting to the button first means the local position set below is measured from
            // the button.
            myDress.transform.SetParent(dressButtonPos[PlayerManagment.dressIndx].transform);
            myDress.SetActive(true);
            myDress.transform.localScale = Vector3.one*dressButtonPos[PlayerManagment.dressIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;
            // The copy sits at the button child's local position, unscaled here, whereas Top,
            // Jeans, Mic and Guitar multiply this position by scal.
            myDress.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(dressButtonPos[PlayerManagment.dressIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, dressButtonPos[PlayerManagment.dressIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y);
            // SetParent keeps the world position by default, so the copy stays over the button
            // while it now belongs to the slot's basement.
            myDress.transform.SetParent(DressBasement.transform);

            // During a dress change the dress group is drawn on top, shoes in the middle and top
            // and jeans at the bottom.
            TopJeansArrange.transform.SetSiblingIndex(0);
            ShoesArrange.transform.SetSiblingIndex(1);
            DressArrange.transform.SetSiblingIndex(2);

            // The name string passed here matches one branch of ActiveParticle, which is where the
            // lock is released and the dress is shown.
            myDress.GetComponent<SelectedImageTransform>().DelayScaling(localPos - DressPos, DressBasement, "Dress");
            AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
        }
    }

    /// <summary>
    /// Same steps as DressChange, but it is not gated by the rate-us check, and it selects the top
    /// and jeans outfit instead.
    /// </summary>
    public void TopChange(int tIndex)
    {
        // As with the dress, a repeated index is ignored only while the top is visible, so picking
        // the current top while wearing the dress switches the outfit back.
        if (PlayerManagment.topIndx == tIndex && Top.gameObject.activeSelf)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }

        PlayerManagment.IsItemChange = true;
        PlayerManagment.topIndx = tIndex;
        // Set before the flight, while TopParticle does the visibility switch afterward, so
        // IsJeans and the visible outfit differ until the coroutine runs.
        PlayerManagment.IsJeans = true;

        topprefabs.GetComponent<Image>().sprite = ArrayManager.Instance.topArray[PlayerManagment.topIndx];
        topprefabs.GetComponent<RectTransform>().localScale = Vector3.one * topButtonPos[PlayerManagment.topIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;

        Vector2 localPos;
        Vector2 TopPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(topButtonPos[PlayerManagment.topIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Top.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out TopPos);

        GameObject mytop = Instantiate(topprefabs);
        mytop.transform.SetParent(topButtonPos[PlayerManagment.topIndx].transform);
        mytop.SetActive(true);
        mytop.transform.localScale = Vector3.one * topButtonPos[PlayerManagment.topIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x * ResoluationWiseSet.Instance.scal;
        // The button child's position is multiplied by scal here, so the start point follows the
        // resolution factor.
        mytop.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(topButtonPos[PlayerManagment.topIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x* ResoluationWiseSet.Instance.scal, topButtonPos[PlayerManagment.topIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y* ResoluationWiseSet.Instance.scal);
        mytop.transform.SetParent(TopBasement.transform);

        // For top and jeans the dress group goes to the bottom, top and jeans to the middle and
        // shoes to the top.
        DressArrange.transform.SetSiblingIndex(0);
        TopJeansArrange.transform.SetSiblingIndex(1);
        ShoesArrange.transform.SetSiblingIndex(2);

        // The "Top" name makes ActiveParticle start TopParticle.
        mytop.GetComponent<SelectedImageTransform>().DelayScaling(localPos - TopPos, TopBasement, "Top");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Mirrors TopChange for the jeans slot, including the IsJeans switch and the same sibling
    /// order; only the template, button array, basement and "Jeans" name differ.
    /// </summary>
    public void JeansChange(int jIndex)
    {
        // The repeated-index check also needs the jeans Image active, so a dress-wearing doll can
        // select its stored jeans again.
        if (PlayerManagment.jeansIndx == jIndex && Jeans.gameObject.activeSelf)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }
        PlayerManagment.IsItemChange = true;
        PlayerManagment.jeansIndx = jIndex;
        PlayerManagment.IsJeans = true;

        jeansprefab.GetComponent<Image>().sprite = ArrayManager.Instance.jeansArray[PlayerManagment.jeansIndx];
        jeansprefab.GetComponent<RectTransform>().localScale = Vector3.one * jeansbuttonPos[PlayerManagment.jeansIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x * ResoluationWiseSet.Instance.scal;

        Vector2 localPos;
        Vector2 JeansPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(jeansbuttonPos[PlayerManagment.jeansIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Jeans.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out JeansPos);

        GameObject myjeans = Instantiate(jeansprefab);
        myjeans.transform.SetParent(jeansbuttonPos[PlayerManagment.jeansIndx].transform);
        myjeans.SetActive(true);
        myjeans.transform.localScale = Vector3.one * jeansbuttonPos[PlayerManagment.jeansIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;
        myjeans.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(jeansbuttonPos[PlayerManagment.jeansIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x* ResoluationWiseSet.Instance.scal, jeansbuttonPos[PlayerManagment.jeansIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y* ResoluationWiseSet.Instance.scal);
        myjeans.transform.SetParent(JeansBasement.transform);

        DressArrange.transform.SetSiblingIndex(0);
        TopJeansArrange.transform.SetSiblingIndex(1);
        ShoesArrange.transform.SetSiblingIndex(2);

        myjeans.GetComponent<SelectedImageTransform>().DelayScaling(localPos - JeansPos, JeansBasement, "Jeans");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Mic change with no IsJeans update and no sibling reordering, so the draw order stays
    /// whatever the last dress, top or jeans change left.
    /// </summary>
    public void MicChange(int jIndex)
    {
        if (PlayerManagment.micIndx == jIndex && Mic.gameObject.activeSelf)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }
        PlayerManagment.IsItemChange = true;
        PlayerManagment.micIndx = jIndex;

        micprefab.GetComponent<Image>().sprite = ArrayManager.Instance.micArray[PlayerManagment.micIndx];
        micprefab.GetComponent<RectTransform>().localScale = Vector3.one * micbuttonPos[PlayerManagment.micIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;

        Vector2 localPos;
        Vector2 MicPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(micbuttonPos[PlayerManagment.micIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Mic.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out MicPos);

        GameObject myMic = Instantiate(micprefab);
        myMic.transform.SetParent(micbuttonPos[PlayerManagment.micIndx].transform);
        myMic.SetActive(true);
        myMic.transform.localScale = Vector3.one * micbuttonPos[PlayerManagment.micIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;
        myMic.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(micbuttonPos[PlayerManagment.micIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x* ResoluationWiseSet.Instance.scal, micbuttonPos[PlayerManagment.micIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y* ResoluationWiseSet.Instance.scal);
        myMic.transform.SetParent(MicBasement.transform);

        myMic.GetComponent<SelectedImageTransform>().DelayScaling(localPos - MicPos, MicBasement, "Mic");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Same flow as MicChange for the guitar slot, gated by the lock and a repeated index while the
    /// guitar is visible.
    /// </summary>
    public void GuitarChange(int jIndex)
    {
        if (PlayerManagment.guitarIndx == jIndex && Guitar.gameObject.activeSelf)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }
        PlayerManagment.IsItemChange = true;
        PlayerManagment.guitarIndx = jIndex;

        guitarprefab.GetComponent<Image>().sprite = ArrayManager.Instance.guitarArray[PlayerManagment.guitarIndx];
        guitarprefab.GetComponent<RectTransform>().localScale = Vector3.one * guitarbuttonPos[PlayerManagment.guitarIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x*ResoluationWiseSet.Instance.scal;

        Vector2 localPos;
        Vector2 GuitarPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(guitarbuttonPos[PlayerManagment.guitarIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Guitar.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out GuitarPos);

        GameObject myGuitar = Instantiate(guitarprefab);
        myGuitar.transform.SetParent(guitarbuttonPos[PlayerManagment.guitarIndx].transform);
        myGuitar.SetActive(true);
        myGuitar.transform.localScale = Vector3.one * guitarbuttonPos[PlayerManagment.guitarIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;
        myGuitar.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(guitarbuttonPos[PlayerManagment.guitarIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x* ResoluationWiseSet.Instance.scal, guitarbuttonPos[PlayerManagment.guitarIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y* ResoluationWiseSet.Instance.scal);
        myGuitar.transform.SetParent(GuitarBasement.transform);

        myGuitar.GetComponent<SelectedImageTransform>().DelayScaling(localPos - GuitarPos, GuitarBasement, "Guitar");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Hair change is gated by the rate-us check like DressChange and places the copy without
    /// scaling the button child's position.
    /// </summary>
    public void HairChange(int hIndex)
    {
        if (PhoenixNativeSystem.Instance.NotPlayingUntilRateUs())
        {
            // Unlike the clothing slots, a repeated hair index is ignored whether or not the hair
            // Image is active.
            if (PlayerManagment.hairIndx == hIndex)
            {
                return;
            }
            if (PlayerManagment.IsItemChange)
            {
                return;
            }
            PlayerManagment.IsItemChange = true;
            PlayerManagment.hairIndx = hIndex;

            hairprefab.GetComponent<Image>().sprite = ArrayManager.Instance.hairArray[PlayerManagment.hairIndx];
            hairprefab.GetComponent<RectTransform>().localScale = Vector3.one * hairbuttonPos[PlayerManagment.hairIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;

            Vector2 localPos;
            Vector2 HairPos;

            RectTransformUtility.ScreenPointToLocalPointInRectangle(hairbuttonPos[PlayerManagment.hairIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(Hair.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out HairPos);

            GameObject myHair = Instantiate(hairprefab);
            myHair.transform.SetParent(hairbuttonPos[PlayerManagment.hairIndx].transform);
            myHair.SetActive(true);
            myHair.transform.localScale = Vector3.one * hairbuttonPos[PlayerManagment.hairIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x * ResoluationWiseSet.Instance.scal;
            myHair.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(hairbuttonPos[PlayerManagment.hairIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, hairbuttonPos[PlayerManagment.hairIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y);
            myHair.transform.SetParent(HairBasement.transform);

            myHair.GetComponent<SelectedImageTransform>().DelayScaling(localPos - HairPos, HairBasement, "Hair");
            AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
        }
    }

    /// <summary>
    /// Shoes change, with no visibility condition in its repeated-index check and no reordering of
    /// the groups.
    /// </summary>
    public void ShoesChange(int sIndex)
    {
        if (PlayerManagment.shoesIndx == sIndex)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }
        PlayerManagment.IsItemChange = true;
        PlayerManagment.shoesIndx = sIndex;

        shoesprefab.GetComponent<Image>().sprite = ArrayManager.Instance.shoesArray[PlayerManagment.shoesIndx];
        // Shoes use only the button child's x scale, without ResoluationWiseSet.Instance.scal, for
        // both the template and the copy.
        shoesprefab.GetComponent<RectTransform>().localScale = Vector3.one * shoesbuttonPos[PlayerManagment.shoesIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x;

        Vector2 localPos;
        Vector2 ShoesPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(shoesbuttonPos[PlayerManagment.shoesIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Shoes.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out ShoesPos);

        GameObject myShoes = Instantiate(shoesprefab);
        myShoes.transform.SetParent(shoesbuttonPos[PlayerManagment.shoesIndx].transform);
        myShoes.SetActive(true);
        myShoes.transform.localScale = Vector3.one * shoesbuttonPos[PlayerManagment.shoesIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x;
        myShoes.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(shoesbuttonPos[PlayerManagment.shoesIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, shoesbuttonPos[PlayerManagment.shoesIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y);
        myShoes.transform.SetParent(ShoesBasement.transform);

        myShoes.GetComponent<SelectedImageTransform>().DelayScaling(localPos - ShoesPos, ShoesBasement, "Shoes");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Necklace change; it indexes necklessArray with the new index, so a -1 passed in would fail
    /// at the array lookup.
    /// </summary>
    public void NeckLessChange(int nIndex)
    {
        if (PlayerManagment.necklessIndx == nIndex)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }
        PlayerManagment.IsItemChange = true;
        PlayerManagment.necklessIndx = nIndex;

        necklessprefab.GetComponent<Image>().sprite = ArrayManager.Instance.necklessArray[PlayerManagment.necklessIndx];
        necklessprefab.GetComponent<RectTransform>().localScale = Vector3.one * necklessbuttonPos[PlayerManagment.necklessIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x* ResoluationWiseSet.Instance.scal;

        Vector2 localPos;
        Vector2 NecklessPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(necklessbuttonPos[PlayerManagment.necklessIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(NeckLess.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out NecklessPos);

        GameObject myNeckless = Instantiate(necklessprefab);
        myNeckless.transform.SetParent(necklessbuttonPos[PlayerManagment.necklessIndx].transform);
        myNeckless.SetActive(true);
        myNeckless.transform.localScale = Vector3.one * necklessbuttonPos[PlayerManagment.necklessIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x * ResoluationWiseSet.Instance.scal;
        myNeckless.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(necklessbuttonPos[PlayerManagment.necklessIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, necklessbuttonPos[PlayerManagment.necklessIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y);
        myNeckless.transform.SetParent(NeckLessBasement.transform);

        // The name passed here is spelled "Neckless", which is the spelling ActiveParticle
        // compares against.
        myNeckless.GetComponent<SelectedImageTransform>().DelayScaling(localPos - NecklessPos, NeckLessBasement, "Neckless");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Earring change; like ShoesChange it scales by the button child's x scale alone.
    /// </summary>
    public void EairringChange(int eIndex)
    {
        if (PlayerManagment.earringIndx == eIndex)
        {
            return;
        }
        if (PlayerManagment.IsItemChange)
        {
            return;
        }
        PlayerManagment.IsItemChange = true;
        PlayerManagment.earringIndx = eIndex;

        earringprefab.GetComponent<Image>().sprite = ArrayManager.Instance.earringArray[PlayerManagment.earringIndx];
        // No resolution factor here, matching the copy's scale set after Instantiate.
        earringprefab.GetComponent<RectTransform>().localScale = Vector3.one * earringbuttonPos[PlayerManagment.earringIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x;

        Vector2 localPos;
        Vector2 EarringPos;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(earringbuttonPos[PlayerManagment.earringIndx].GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out localPos);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(Earring.GetComponent<RectTransform>(), myCanvas.GetComponent<RectTransform>().localPosition, Camera.main, out EarringPos);

        GameObject myEarring = Instantiate(earringprefab);
        myEarring.transform.SetParent(earringbuttonPos[PlayerManagment.earringIndx].transform);
        myEarring.SetActive(true);
        myEarring.transform.localScale = Vector3.one * earringbuttonPos[PlayerManagment.earringIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localScale.x;
        myEarring.GetComponent<RectTransform>().localPosition = Vector2.zero + new Vector2(earringbuttonPos[PlayerManagment.earringIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.x, earringbuttonPos[PlayerManagment.earringIndx].transform.GetChild(0).gameObject.GetComponent<RectTransform>().localPosition.y);
        myEarring.transform.SetParent(EairringBasement.transform);

        myEarring.GetComponent<SelectedImageTransform>().DelayScaling(localPos - EarringPos, EairringBasement, "Earring");
        AlneZo.SoundManager.Instance.PlaySound(AlneZo.SoundManager.Instance.ParticleSound, true, 1f);
    }

    /// <summary>
    /// Maps a slot name to its particle coroutine; the names must match exactly, case included,
    /// those passed to DelayScaling.
    /// </summary>
    public void ActiveParticle(string partType)
    {
        if (partType == "Dress")
        {
            StartCoroutine(DressParticle());
        }
        else if (partType == "Hair")
        {
            StartCoroutine(HairParticle());
        }
        else if (partType == "Shoes")
        {
            StartCoroutine(ShoesParticle());
        }
        else if (partType == "Neckless")
        {
            StartCoroutine(NecklessParticle());
        }
        else if (partType == "Earring")
        {
            StartCoroutine(EarringParticle());
        }
        else if (partType == "Top")
        {
            StartCoroutine(TopParticle());
        }
        else if (partType == "Jeans")
        {
            StartCoroutine(JeansParticle());
        }
        else if (partType == "Mic")
        {
            StartCoroutine(MicParticle());
        }
        else if (partType == "Guitar")
        {
            StartCoroutine(GuitarParticle());
        }
        // Runs for any string, so an unknown name starts nothing but still releases the lock.
        // StartCoroutine runs each coroutine up to its first yield, so this line executes before
        // any visibility change.
        PlayerManagment.IsItemChange = false;
    }


    /// <summary>
    /// Shows the dress, hides Top and Jeans, then enables and plays the particle system on the
    /// dress Image's first child.
    /// </summary>
    IEnumerator DressParticle()
    {
        // The zero-second wait still suspends the coroutine, so the rest runs on a later frame,
        // after ActiveParticle has cleared the lock.
        yield return new WaitForSeconds(0f); 
        Dress.gameObject.SetActive(true);
        Top.gameObject.SetActive(false);
        Jeans.gameObject.SetActive(false);
        // The child is enabled before Play so the particle system is active when it is told to
        // play.
        Dress.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        Dress.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    IEnumerator HairParticle()
    {
        yield return new WaitForSeconds(0f);
        Hair.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        Hair.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Index 0 hides the necklace's particle child instead of playing it; any other index shows and
    /// plays it.
    /// </summary>
    IEnumerator NecklessParticle()
    {
        yield return new WaitForSeconds(0f);
        // Only index 0 is checked here, so -1, which NeckLessChange never stores because it would
        // fail earlier, would take the play branch.
        if (PlayerManagment.necklessIndx == 0)
        {
            NeckLess.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            NeckLess.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            NeckLess.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Same rule as NecklessParticle: shoes index 0 hides the particle child, any other index plays
    /// it.
    /// </summary>
    IEnumerator ShoesParticle()
    {
        yield return new WaitForSeconds(0f);
        if (PlayerManagment.shoesIndx == 0)
        {
            Shoes.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            Shoes.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            Shoes.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Same rule again for earrings, keyed on earringIndx being 0.
    /// </summary>
    IEnumerator EarringParticle()
    {
        yield return new WaitForSeconds(0f);
        if (PlayerManagment.earringIndx == 0)
        {
            Earring.gameObject.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            Earring.gameObject.transform.GetChild(0).gameObject.SetActive(true);
            Earring.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Reverses DressParticle: shows Top and Jeans together, hides the dress, then plays the
    /// particle on the top's first child.
    /// </summary>
    IEnumerator TopParticle()
    {
        yield return new WaitForSeconds(0f);
        Top.gameObject.SetActive(true);
        Jeans.gameObject.SetActive(true);
        Dress.gameObject.SetActive(false);
        Top.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        Top.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Identical visibility switch to TopParticle, but the particle comes from the jeans Image's
    /// first child.
    /// </summary>
    IEnumerator JeansParticle()
    {
        yield return new WaitForSeconds(0f);
        Top.gameObject.SetActive(true);
        Jeans.gameObject.SetActive(true);
        Dress.gameObject.SetActive(false);
        Jeans.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        Jeans.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// Mic and guitar change no outfit visibility; they only enable and play their slot's particle
    /// child.
    /// </summary>
    IEnumerator MicParticle()
    {
        yield return new WaitForSeconds(0f);
        Mic.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        Mic.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// The guitar slot's first child must exist and carry a ParticleSystem, as with every other
    /// slot.
    /// </summary>
    IEnumerator GuitarParticle()
    {
        yield return new WaitForSeconds(0f);
        Guitar.gameObject.transform.GetChild(0).gameObject.SetActive(true);
        Guitar.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }
}
