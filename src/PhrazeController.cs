/*
 * Types out the text of its last child Text element one character at a time in real time, and lets
 * a caller complete it at once. isWriting is public, so comic code can tell whether a tap should
 * finish the current phrase or move to the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhrazeController : MonoBehaviour
{
    private Text myText;
    private char[] fullText;
    private char[] currentText;
    private int numberOfChars;
    public bool isWriting = false;

    private void Start()
    {
        StartCoroutine(Starting());
    }



    IEnumerator Starting()
    {
        int n = transform.childCount;
        // The last child is taken as the text target, and its alpha stays at zero until it holds
        // text.
        myText = transform.GetChild(n - 1).GetComponent<Text>();
        myText.color = new Color(1, 1, 1, 0);

        yield return new WaitUntil(() => myText.text != string.Empty);

        myText.color = new Color(1, 1, 1, 1);

        fullText = myText.text.ToCharArray();
        // currentText is full length from the start, so slots not yet typed hold '\0' in each
        // rebuilt string.
        currentText = new char[fullText.Length];
        myText.text = string.Empty;

        if (isWriting)
        {
            FinishIt();
        }
        else
        {
            isWriting = true;
            numberOfChars = 0;
            StartCoroutine(WriteText());
        }
    }

    public void FinishIt()
    {
        // Setting numberOfChars to the full length also ends WriteText's loop at its next check,
        // so typing stops without overwriting the full text.
        numberOfChars = fullText.Length;
        myText.text = new string(fullText);
        isWriting = false;
    }

    IEnumerator WriteText()
    {
        while (numberOfChars < fullText.Length)
        {
            currentText[numberOfChars] = fullText[numberOfChars];
            myText.text = new string(currentText);
            numberOfChars++;
            yield return new WaitForSecondsRealtime(0.01f);
        }

        isWriting = false;

        yield return null;
    }
}
