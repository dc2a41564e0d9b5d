// Stand-in for the 2D Toolkit sprite library (not available here): named sprites in collections, with their
// custom colliders. Art is a blank placeholder: nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteCollectionData
{
    internal readonly List<tk2dSpriteDefinition> list_sprites = new List<tk2dSpriteDefinition>();

    public tk2dSpriteDefinition GetSpriteDefinition(string name)
    {
        int id = GetSpriteIdByName(name);
        return id < 0 ? null : list_sprites[id];
    }

    internal int GetSpriteIdByName(string name)
    {
        for (int i = 0; i < list_sprites.Count; i++)
        {
            if (list_sprites[i].name == name)
                return i;
        }
        return -1;
    }
}

public class tk2dSpriteDefinition
{
    internal string name;

    public tk2dSpriteColliderDefinition[] customColliders { get; internal set; } = new tk2dSpriteColliderDefinition[0];
}

public class tk2dSpriteColliderDefinition
{
    public string name { get; internal set; }

    public Vector3 origin { get; internal set; }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public tk2dSpriteCollectionData Collection { get; private set; }

    public int spriteId { get; private set; }

    public Color color { get; set; } = Color.white;

    public tk2dSpriteDefinition CurrentSprite
    {
        get
        {
            if (Collection == null || spriteId < 0 || spriteId >= Collection.list_sprites.Count)
                return null;
            return Collection.list_sprites[spriteId];
        }
    }

    public bool SetSprite(string spriteName)
    {
        int id = Collection == null ? -1 : Collection.GetSpriteIdByName(spriteName);
        if (id < 0)
        {
            System.Console.Error.WriteLine("SetSprite - Sprite not found in collection: " + spriteName);
            return false;
        }
        spriteId = id;
        return true;
    }

    public bool SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        Collection = newCollection;
        spriteId = newSpriteId;
        return true;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipTopRight { get; set; } = new Vector2(1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = string.Empty;
}

public class tk2dCameraAnchor : MonoBehaviour
{
}

/// <summary>
/// An on-screen button: the host presses it and lets it go.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
    public event System.Action OnDown;
    public event System.Action OnUp;
    public event System.Action OnRelease;

    public bool IsPressed { get; private set; }

    internal void Press()
    {
        if (!enabled || !gameObject.activeInHierarchy || IsPressed)
            return;
        IsPressed = true;
        if (OnDown != null)
            OnDown();
    }

    internal void Release()
    {
        if (!IsPressed)
            return;
        IsPressed = false;
        if (!enabled)
            return;
        if (OnUp != null)
            OnUp();
        if (OnRelease != null)
            OnRelease();
    }
}
