/*
 * Formats a credits text asset into Text when the inspector button is pressed. Blank lines split
 * the asset into blocks that alternate: heading blocks are copied line by line, and name blocks
 * are joined with " - " into rows of about MaxChars.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ThanksTextUI : MonoBehaviour
{
    public TextAsset Credits;
    public int MaxChars = 3;
    public Text Text;

    [Button]
    private void Import()
    {
        string[] lines = Credits.text.Trim().Split('\n');

        string formatted = "";
        bool names = false;
        int count = 0;
        List<string> buffer = new List<string>();

        foreach (string line in lines)
        {
            // Every blank line flips the mode, so two blank lines in a row return to the same
            // mode.
            if (line.Trim() == "")
            {
                if (buffer.Count > 0)
                {
                    formatted += string.Join(" - ", buffer.ToArray());
                }

                names = !names;
                count = 0;
                formatted += "\n\n";
                buffer.Clear();
            }
            else
            {
                if (!names)
                {
                    formatted += line.Trim() + "\n";
                }
                else
                {
                    // Each name costs its length plus 3 for the separator. For example, with
                    // MaxChars 20, "Ann", "Bob" and "Carol" reach exactly 20 and share a row,
                    // while a following "Dan" would reach 26 and starts a new row.
                    if (count + line.Length + 3 > MaxChars)
                    {
                        formatted += string.Join(" - ", buffer.ToArray()) + "\n";
                        count = line.Length + 3;
                        buffer.Clear();
                        buffer.Add(line);
                    }
                    else
                    {
                        buffer.Add(line);
                        count += line.Length + 3;
                    }
                }
            }
        }

        if (buffer.Count > 0) formatted += string.Join(" - ", buffer.ToArray()) + "\n";

        Text.text = formatted;
    }
}
