/*
 * Quest panel entry: Init writes the title into the first child and builds one text line for each
 * quest step. StrikeStep shows a finished step as struck through.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestUI : MonoBehaviour
{
    public string title;

    [SerializeField]
    protected GameObject stepPrefab;

    protected Text[] steps;

    public void Init(Quest quest)
    {
        Text textBox = transform.GetChild(0).GetComponent<Text>();
        textBox.text = quest.Title;
        title = quest.Title;

        steps = new Text[quest.Steps.Length];

        for (int i = 0; i < steps.Length; i++)
        {
            GameObject go = Instantiate(stepPrefab);

            go.transform.SetParent(transform);
            go.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            go.GetComponent<RectTransform>().anchorMin = new Vector2(0, 1);
            go.GetComponent<RectTransform>().anchorMax = new Vector2(0, 1);
            // Lines are anchored top-left and stacked 20 units apart, 5 units in: step 0 sits at y
            // -20 and step 2 at y -60.
            go.GetComponent<RectTransform>().localPosition = new Vector3(5, -20 * (i + 1));
            go.GetComponent<Text>().text = "- " + quest.Steps[i].Description;

            steps[i] = go.GetComponent<Text>();
        }
    }

    public void StrikeStep(int stepIdx)
    {
        string newText = string.Empty;
        foreach (char c in steps[stepIdx].text)
        {
            // U+0336 is a combining long stroke overlay, so one after each character draws a
            // strikethrough, and a second call adds another stroke.
            newText += c + "\u0336";
        }

        steps[stepIdx].text = newText;

    }
}
