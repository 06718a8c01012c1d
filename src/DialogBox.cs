/*
 * Single persistent dialog panel that pages text into chunks of up to dialogMaxLength characters.
 * Init stores the text and end callback, resets the cursor and shows page one. Each NextText call
 * shows the next page, and once the text runs out it disables the button. Every Hide runs the
 * stored end callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;

public class DialogBox : MonoBehaviour {
    public static DialogBox singleton;
    protected int dialogMaxLength = 650;
    protected int cursor;
    protected string dialogText = string.Empty;
    protected Text currentText;
    protected Button button;
    protected Action EndDialog;

    void Awake()
    {
        // A duplicate destroys its whole parent panel, so only the first instance lives on.
        if (singleton != null)
        {
            Destroy(transform.parent.gameObject);
            return;
        }

        singleton = this;

        DontDestroyOnLoad(transform.parent.gameObject);

        currentText    = GetComponentInChildren<Text>();
        button         = GetComponent<Button>();
    }

    void Start()
    {
        Hide();
    }

    public void Init(string newText, Action ToDoOnEnd = null)
    {
        cursor = 0;
        dialogText = newText;
        EndDialog = ToDoOnEnd;
        button.interactable = true;
        NextText();
    }
    public void InitAndShow(string text, Action todo = null)
    {
        Init(text, todo);
        Show();
    }

    public void NextText()
    {
        // Text that fits on one page is shown whole, and the cursor jump makes the next call
        // disable the button.
        if (cursor + dialogText.Length <= dialogMaxLength)
        {
            currentText.text = dialogText;
            cursor += dialogMaxLength;
        }
        else if (cursor < dialogText.Length)
        {
            int end = Math.Min(dialogMaxLength, dialogText.Length - cursor);
            char[] splitter = { ' ', '.', ',', '?', '!' };
            // A cut inside a word walks back to a space: 1000 characters with a space at 640 give
            // pages of 640 and then 360.
            if (cursor + end < dialogText.Length && !splitter.Contains(dialogText[cursor + end]))
                while (end > 0 && dialogText[cursor + end] != ' ')
                    end--;
            // If no space is found, the text is cut hard at the full page length.
            if (end == 0)
                end = Math.Min(dialogMaxLength, dialogText.Length - cursor);
            currentText.text = dialogText.Substring(cursor, end);
            cursor += end;
        }
        else
        {
            button.interactable = false;
        }
    }
    
    public void Show()
    {
        transform.parent.gameObject.SetActive(true);
    }

    public void Hide()
    {
        transform.parent.gameObject.SetActive(false);

        if (EndDialog != null)
            EndDialog();
    }
}
