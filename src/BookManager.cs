/*
 * Shows one pair of left and right page objects at a time and pages through them, closing back to
 * the cover when paging back from the first pair. Start shrinks the book on screens narrower than
 * 7:4 and opens on the first pair.
 */
using UnityEngine;
using System.Collections.Generic;

public class BookManager : MonoBehaviour
{

    public List<GameObject> LeftBookPages;
    public List<GameObject> RightBookPages;

    public GameObject BookCover;
    public GameObject Book;
    public GameObject NextPageButton;

    int currentPage;
    int maxPage;

    void Start()
    {
        float aspectRatio = (float)Screen.width / (float)Screen.height;
        float minAspectRatioForLargeScale = 7f / 4f;

        if (aspectRatio < minAspectRatioForLargeScale)
        {
            // For example, 4:3 (about 1.33) is scaled to 0.8, while 16:9 (about 1.78) keeps its
            // scale.
            Book.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }

        // Pages are paired by index, so extras in the longer list are never shown; 5 left and 4
        // right pages give a last index of 3.
        maxPage = Mathf.Min(LeftBookPages.Count, RightBookPages.Count) - 1;
        GoToPage(0);
    }

    void GoToPage(int page)
    {
        // Clearing every page first leaves only the requested pair visible.
        SetAllPagesInactive();
        LeftBookPages[page].SetActive(true);
        RightBookPages[page].SetActive(true);
    }

    public void NextPage()
    {
        if (currentPage + 1 <= maxPage)
        {
            currentPage++;
            GoToPage(currentPage);
            if (currentPage == maxPage)
            {
                NextPageButton.SetActive(false);
            }
            else
            {
                NextPageButton.SetActive(true);
            }
        }
    }

    public void PrevPage()
    {
        if (currentPage - 1 >= 0)
        {
            currentPage--;
            GoToPage(currentPage);
            NextPageButton.SetActive(true);
        }
        else
        {
            CloseBook();
        }
    }

    public void OpenBook()
    {
        Book.SetActive(true);
        BookCover.SetActive(false);
    }

    public void CloseBook()
    {
        // Resetting to the first pair here means the book reopens there.
        GoToPage(0);
        currentPage = 0;
        NextPageButton.SetActive(true);

        Book.SetActive(false);
        BookCover.SetActive(true);
    }

    void SetAllPagesInactive()
    {
        foreach (GameObject go in LeftBookPages)
        {
            go.SetActive(false);
        }

        foreach (GameObject go in RightBookPages)
        {
            go.SetActive(false);
        }
    }
}
