/*
 * Keeps a horizontally sliding panel centered on one page at a time, tracked by the index
 * currentPage. OnEnable picks the starting index, swipes and the arrow buttons step it by one
 * within the page range, and Update eases the panel toward that page every frame it isn't
 * dragging.
 */
using UnityEngine;
public class ScrollRectSnap_CS : MonoBehaviour {

	public RectTransform panel;

	public Transform[] bttn;
	public RectTransform center;

	private bool dragging = false;
	private int bttnDistance;
	private int currentPage = 0;
	public UIButton btnNext;
	public UIButton btnPrev;
	float prePos;
	bool isStart = true;

	private void Start()
	{
		bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
		btnNext.SetUpEvent(OnNextChapterClick, false);
		btnPrev.SetUpEvent(OnPrevClick, false);
	}

	public void OnEnable()
	{
		CheckCurrentMap();
	}

	void CheckCurrentMap()
    {
		int selectedMap = GameManager.Instance.CurrentSelectedMap;

		// A selected map of 0 means nothing is chosen, so the scan takes the first map with isWin
		// == 0; if every map is won, the previous index stays. Chapter counts from 1, so subtract
		// 1 to get the page index.
		if(selectedMap == 0)
		{
			for (int i = 0; i < DataManager.Instance.ListDataMap.Count; i++)
			{
				if (DataManager.Instance.ListDataMap[i].isWin == 0)
				{
					currentPage = DataManager.Instance.ListDataMap[i].Chapter - 1;
					break;
				}
			}
		}
        else
        {
			currentPage = DataManager.Instance.ListDataMap[selectedMap].Chapter - 1;
		}
    }

	void Update()
	{
		if (dragging)
		{
			// A positive result means the panel moved left, past the 2-unit threshold, toward the
			// next page. Clearing dragging limits each drag to one step and lets the snap take
			// over.
			float result = prePos - panel.anchoredPosition.x;

			if (result > 2 )
			{
				dragging = false;
                if (currentPage < bttn.Length - 1)
                {
					currentPage++;
				}
			}

			if (result < -2 )
			{
				dragging = false;
				if (currentPage > 0)
				{
					currentPage--;
                }
			}
		}
		else
		{
			// Negating the page's x moves the panel so that page sits at the origin.
			LerpToBttn(-bttn[currentPage].GetComponent<RectTransform>().anchoredPosition.x);
			UICampaign.Instance.UpdateTabChapter(currentPage + 1);
		}

		btnPrev.gameObject.SetActive(currentPage == 0 ? false : true);
		btnNext.gameObject.SetActive(currentPage == bttn.Length - 1 ? false : true);
	}

	void LerpToBttn(float position)
	{
		// This moves 5·deltaTime of the remaining gap each frame, about 8% at 60 fps, so the
		// motion eases in and approaches the target without exactly reaching it.
		float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f);
		Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

		panel.anchoredPosition = newPosition;
	}

	public void StartDrag()
	{
		isStart = false;
		dragging = true;
		prePos = panel.anchoredPosition.x;
	}

	public void EndDrag()
	{
		dragging = false;
	}

	public void OnNextChapterClick()
	{
        isStart = true;
        if (currentPage < bttn.Length - 1)
        {
			currentPage++;
		}
	}

	public void OnPrevClick()
	{
        isStart = true;
        if (currentPage > 0)
        {
			currentPage--;
		}
	}
}
