// Stand-in for 2D Toolkit: a sprite's colour and sorting order, and the UI button that the game's
// buttons pass to their handlers (its object's name is its index). It draws nothing.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
    public int SortingOrder;
}

public class tk2dUIItem : MonoBehaviour
{
}
