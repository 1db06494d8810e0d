/*
 * Drives the boss battle UI: it shows the sequence of O and X blocks the player must match, then a
 * row of input slots that fill as the player presses buttons. JoinBossBattle starts DelayBattle,
 * which shows the challenge images and stores the sequence. FinishBossUI then replaces the images
 * with empty slots, starts listening for ClickButtonEvent and queues BeginBossBattle.
 * OutBossBattle stops that listening, GameOverBossEvent hides the input panel, and ClearContent
 * resets the lists and slot objects for another battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIBossBattle : MonoBehaviour {

    [SerializeField]
    private Sprite XImage;
    [SerializeField]
    private Sprite OImage;
    [SerializeField]
    private Sprite nextSlot;
    [SerializeField]
    private Sprite slotImage;
    public GameObject parentPanel;
    public GameObject image;
    public GameObject inputPanel;
    public GameObject slotGo;
    public List<BlockType> bossList;
    private Animator _animator;
    private int inputCount;
    private Vector2 slotSize;
    private List<BlockType> listType = new List<BlockType>();
    private List<Image> listSlotContent = new List<Image>();
    [SerializeField]
    private List<Image> listSlot = new List<Image>();
    public float timeShowUI = 3;

	// Use this for initialization
	void Start () {
        _animator = GetComponent<Animator>();
        EventManager.Instance.AddListener<JoinBossBattle>(BeginBattle);
        EventManager.Instance.AddListener<OutBossBattle>(OutBattle);
        EventManager.Instance.AddListener<GameOverBossEvent>(HideInputPanel);
        slotSize = slotGo.GetComponent<RectTransform>().sizeDelta;
        slotSize = Camera.main.ScreenToWorldPoint(slotSize);
        
    }

    public void BeginBattle(JoinBossBattle _event)
    {
        StartCoroutine(DelayBattle(_event._listType));
    }

    IEnumerator DelayBattle(List<BlockType> _listType)
    {
        // The UI appears 1.5 seconds after the battle is joined.
        yield return new WaitForSeconds(1.5f);
        inputPanel.SetActive(false);
        _animator.Play("Show");
        GenerateChallengeImage(_listType);
        // listType and bossList hold the event's list itself, not a copy, so listType.Clear in
        // ClearContent also empties bossList and that list.
        listType = _listType;
        bossList = _listType;
    }

    public void ShowPlayerInput(ClickButtonEvent _event)
    {
        // Clicks beyond the length of the sequence are ignored, so a sequence of three shows only
        // the first three inputs.
        if (inputCount >= listType.Count)
        {
            return;
        }

        listSlot[inputCount].sprite = slotImage;
        // Child 1 of a slot marks the next expected input: the filled slot loses the mark and the
        // following slot gains it.
        listSlot[inputCount].transform.GetChild(1).gameObject.SetActive(false);
        if (_event._blockType == BlockType.Otype)
        {
            listSlotContent[inputCount].sprite = OImage;
        }
        else
        {
            listSlotContent[inputCount].sprite = XImage;

        }

        // With 3 entries and inputCount 2, the last slot is filled, no slot is marked next, and
        // inputCount becomes 3.
        if (inputCount + 1 < listType.Count)
        {
            listSlot[inputCount + 1].sprite = nextSlot;
            listSlot[inputCount + 1].transform.GetChild(1).gameObject.SetActive(true);
        }
        inputCount++;
    }

    public void OutBattle(OutBossBattle _event)
    {
        EventManager.Instance.RemoveListener<ClickButtonEvent>(ShowPlayerInput);
        _animator.Play("Off");
    }

    public void HideInputPanel(GameOverBossEvent _event)
    {
        
        Debug.Log("hide");
        // Turning the animator off stops any UI animation that is playing before the input panel
        // is hidden.
        _animator.enabled = false;
        inputPanel.SetActive(false);

    }

    public void HideUI()
    {
        StartCoroutine(IEHideUI());
        
    }

    IEnumerator IEHideUI()
    {
        // The UI stays for timeShowUI seconds before Hide plays.
        yield return new WaitForSeconds(timeShowUI);
        _animator.Play("Hide");
    }

    public void FinishBossUI()
    {
        // Slots are built from listType before inputCount resets and the click listener is added,
        // so the first click fills slot 0.
        DeleteAllImage();
        ShowInputPanel();
        inputCount = 0;

        // This listener is removed in OutBattle; each call of FinishBossUI adds it once.
        EventManager.Instance.AddListener<ClickButtonEvent>(ShowPlayerInput);
       
        EventManager.Instance.QueueEvent(new BeginBossBattle());
    }

    public void ClearContent()
    {
        DeleteAllImage();
        DeleteAllSlot();
        listType.Clear();
        listSlot.Clear();
        listSlotContent.Clear();

    }

    public void GenerateChallengeImage(List<BlockType> _listType)
    {
        for(int i = 0; i < _listType.Count; i++)
        {
            GameObject _image = Instantiate(image);

            if (_listType[i] == BlockType.Otype)
            {
                _image.GetComponent<Image>().sprite = OImage;
            }
            else
            {
                _image.GetComponent<Image>().sprite = XImage;

            }

            _image.transform.SetParent(parentPanel.transform);
            _image.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            _image.SetActive(true);
        }

        parentPanel.SetActive(true);
    }

    public void DeleteAllImage()
    {
        // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay valid
        // while the loop runs.
        int childCount = parentPanel.transform.childCount;

        if (childCount == 0)
        {
            return;
        }

        for(int i = 0; i < childCount; i++)
        {
            Destroy(parentPanel.transform.GetChild(i).gameObject);
        }
    }

    public void DeleteAllSlot()
    {
        // Input slots are children of the first child of inputPanel, where ShowInputPanel creates
        // them.
        int childCount = inputPanel.transform.GetChild(0).childCount;

        if (childCount == 0)
        {
            return;
        }

        for (int i = 0; i < childCount; i++)
        {
            Destroy(inputPanel.transform.GetChild(0).GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Appends to listSlot and listSlotContent, so ClearContent must run between battles for the
    /// index inputCount to match the new slots.
    /// </summary>
    public void ShowInputPanel()
    {
        for(int i = 0; i < listType.Count; i++)
        {
            GameObject inputSlot = Instantiate(slotGo);

            inputSlot.transform.SetParent(inputPanel.transform.GetChild(0));
            inputSlot.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            inputSlot.SetActive(true);
            // Child 0 of a slot holds the O or X image that ShowPlayerInput sets.
            listSlotContent.Add(inputSlot.transform.GetChild(0).GetComponent<Image>());
            listSlot.Add(inputSlot.GetComponent<Image>());
        }

        listSlot[0].sprite = nextSlot;
        listSlot[0].transform.GetChild(1).gameObject.SetActive(true);
    }
}
