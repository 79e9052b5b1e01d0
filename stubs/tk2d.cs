// Stand-in for the tk2d 2D toolkit (sprites, sprite animation, UI buttons). Nothing is drawn:
// every sprite is a blank placeholder of one size, sprite names and ids agree through one
// collection, and an animation clip only keeps time before it reports that it has completed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	internal static class TileMapNamespace { }
}

/// <summary>Maps sprite names to ids; a name not seen before gets the next id.</summary>
public class tk2dSpriteCollectionData : UnityEngine.Object
{
	public static readonly tk2dSpriteCollectionData Default = new tk2dSpriteCollectionData();
	readonly List<string> names = new List<string>();
	readonly Dictionary<string, int> ids = new Dictionary<string, int>();

	public int GetSpriteIdByName(string spriteName)
	{
		if (!ids.TryGetValue(spriteName, out int id))
		{
			id = names.Count;
			names.Add(spriteName);
			ids[spriteName] = id;
		}
		return id;
	}

	public string GetSpriteName(int spriteId)
	{
		return spriteId >= 0 && spriteId < names.Count ? names[spriteId] : null;
	}
}

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>Width and height of every placeholder sprite at scale 1.</summary>
	public const float PlaceholderSize = 0.2f;

	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public int spriteId;
	public tk2dSpriteCollectionData Collection = tk2dSpriteCollectionData.Default;

	/// <summary>The name of the sprite shown now.</summary>
	public string CurrentSpriteName => Collection.GetSpriteName(spriteId);

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName) { spriteId = Collection.GetSpriteIdByName(spriteName); }

	public void SetSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		Collection = newCollection;
		spriteId = newSpriteId;
	}

	public int GetSpriteIdByName(string spriteName) { return Collection.GetSpriteIdByName(spriteName); }

	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, new Vector3(PlaceholderSize * Math.Abs(scale.x), PlaceholderSize * Math.Abs(scale.y), 0f));
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Vector2 clipTopRight = Vector2.one;
}

/// <summary>An animation library: a component on an object loaded from Resources.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public string[] clipNames = new string[0];
}

public class tk2dSpriteAnimationClip
{
	public string name;
}

/// <summary>Plays a clip by name for one fixed placeholder length, then calls AnimationCompleted once.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public const float ClipLength = 0.5f;

	public tk2dSpriteAnimation Library;
	public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;

	tk2dSpriteAnimationClip clip;
	float clipTime;
	bool playing;

	public tk2dBaseSprite Sprite => GetComponent<tk2dBaseSprite>();

	public void Play() { if (clip != null) PlayFrom(clip.name, 0f); }
	public void Play(string name) { PlayFrom(name, 0f); }
	public void PlayFrom(float clipStartTime) { if (clip != null) PlayFrom(clip.name, clipStartTime); }

	public void PlayFrom(string name, float clipStartTime)
	{
		clip = new tk2dSpriteAnimationClip { name = name };
		clipTime = clipStartTime % ClipLength;
		playing = true;
		if (Sprite != null) Sprite.SetSprite(name);
	}

	public void Stop() { playing = false; }

	public int GetClipIdByName(string name)
	{
		return Library == null ? -1 : Array.IndexOf(Library.clipNames, name);
	}

	void Update()
	{
		if (!playing) return;
		clipTime += Time.deltaTime;
		if (clipTime < ClipLength) return;
		playing = false;
		AnimationCompleted?.Invoke(this, clip);
	}
}

/// <summary>A tapped UI item: sends its message to its target while it is shown and its collider is on.</summary>
public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	/// <summary>A tap, as tk2d's UI camera passes it: ignored while hidden or with the collider off.</summary>
	public bool SimulateClick()
	{
		if (!gameObject.activeInHierarchy || collider == null || !collider.enabled) return false;
		tk2dUIToggleButton toggle = GetComponent<tk2dUIToggleButton>();
		if (toggle != null) toggle.IsOn = !toggle.IsOn;
		sendMessageTarget.SendMessage(SendMessageOnClickMethodName, null, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn = true;
}

/// <summary>A scrolled list; dragging it moves its content root, which the host does.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
	public float VisibleAreaLength;
	public float ContentLength;
}
