/*
 * Gives Malee's ReorderableArray and UnityEvent concrete, non-generic types that Unity's
 * serializer and inspector can store and draw.
 */
using System;
using Malee;
using UnityEngine;
using UnityEngine.Events;

namespace StageExtension
{
    /// <summary>
    /// 背景オブジェクトのリスト.
    /// </summary>
    [Serializable]
    public class BgObjEventList : ReorderableArray<EscapeSystem.BgObjEvent> { }

    /// <summary>
    /// 背景オブジェクトのリストのリスト.
    /// </summary>
    [Serializable]
    public class BgObjEventMultiList : ReorderableArray<BgObjEventList> { }

    /// <summary>
    /// アップオブジェクトのリスト.
    /// </summary>
    [Serializable]
    public class UpObjEventList : ReorderableArray<EscapeSystem.UpObjEvent> { }

    [Serializable]
    public class StringList : ReorderableArray<string> { }

    [Serializable]
    public class Collider2DList : ReorderableArray<Collider2D> { }

    /// <summary>
    /// SpriteLock and SpriteColorLock index this and take its Count as their part count.
    /// </summary>
    [Serializable]
    public class SpriteRenderList : ReorderableArray<SpriteRenderer> { }

    /// <summary>
    /// アルファ値変更イベント.
    /// </summary>
    [Serializable]
    public class ChangeAlpha : UnityEvent<float> { }

    /// <summary>
    /// 色変更イベント.
    /// </summary>
    [Serializable]
    public class ChangeColor : UnityEvent<Color> { }
}
