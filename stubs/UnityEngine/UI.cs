// Stand-in for Unity's uGUI, 2D Tilemap and TextMeshPro packages, written to run this game's
// scripts here; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Button : Component
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action listener) => listeners += listener;

            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : Object { }

    public class AnimatedTile : TileBase { }

    public class Tilemap : Component
    {
        public readonly Dictionary<Vector3Int, TileBase> tiles = new Dictionary<Vector3Int, TileBase>();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null)
                tiles.Remove(position);
            else
                tiles[position] = tile;
        }
    }
}

namespace UnityEngine.Animations
{
    // Only lets the scripts' using directive compile.
    internal class Placeholder { }
}

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public class TextMeshProUGUI : Component
    {
        public string text;
        public int maxVisibleCharacters = 99999;

        /// <summary>Follows the text as it is, so ForceMeshUpdate has nothing left to do.</summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo { characterCount = text?.Length ?? 0 };

        public void ForceMeshUpdate() { }
    }

    public class TMP_Dropdown : Component
    {
        public int value;
    }
}
