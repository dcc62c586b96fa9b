using UnityEngine;

/// <summary>
/// GUI controls that the engine's GUI class lacks.
/// </summary>
public static class GUI2
{
    /// <summary>
    /// Position of the drop-down whose list is open; null when none is.
    /// </summary>
    static Rect? openComboBox;

    /// <summary>
    /// A drop-down: a button that opens the list of choices below it as buttons. Choosing one
    /// closes the list.
    /// </summary>
    /// <returns>The index of the chosen item, else selected.</returns>
    public static int ComboBox(Rect position, int selected, GUIContent buttonContent, GUIContent[] list, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle)
    {
        bool open = openComboBox.Equals(position);
        if (GUI.Button(position, buttonContent, buttonStyle))
            open = !open;

        if (open)
        {
            Rect listRect = new Rect(position.x, position.y + position.height, position.width, position.height * list.Length);
            GUI.Box(listRect, GUIContent.none, boxStyle);
            for (int i = 0; i < list.Length; i++)
            {
                if (GUI.Button(new Rect(listRect.x, listRect.y + i * position.height, position.width, position.height), list[i], listStyle))
                {
                    selected = i;
                    open = false;
                }
            }
        }

        if (open)
            openComboBox = position;
        else if (openComboBox.Equals(position))
            openComboBox = null;
        return selected;
    }
}
