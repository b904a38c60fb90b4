/*
 * Types dialogue lines into a TextMeshPro label one character at a time, advancing on left clicks.
 * SetDialogue stores the lines, StartDialogue starts typing the first one, and NextLine types the
 * next line or deactivates the object after the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Dialogue : MonoBehaviour
{
    public TextMeshProUGUI textComponent;
    private string[] lines;

    public float textSpeed;

    int index;

    void Start()
    {
        textComponent.text = string.Empty;

    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // A line counts as finished when the label equals it exactly, which holds once
            // TypeLine has appended its last character; until then a click stops typing and shows
            // the whole line.
            if(textComponent.text == lines[index])
            {
                Debug.Log("Next Line");
                NextLine();
            }
            else
            {
                Debug.Log("finish line");
                StopAllCoroutines();
                textComponent.text = lines[index];
            }
        }
    }

    public void StartDialogue()
    {
        textComponent.text = string.Empty;
        index = 0;
        StartCoroutine(TypeLine());
    }

    IEnumerator TypeLine()
    {
        
        yield return new WaitForSeconds(0f);
        foreach (char c in lines[index].ToCharArray())
        {
            textComponent.text += c;
            
            yield return new WaitForSeconds(textSpeed);
        }
    }

    void NextLine()
    {
        if (index < lines.Length - 1)
        {
            index++;
            textComponent.text = string.Empty;
            StartCoroutine(TypeLine());

        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetDialogue(string[] newLines)
    {
        lines = newLines;
        Debug.Log("lines1 : " + lines[0]);
        
    }
}
