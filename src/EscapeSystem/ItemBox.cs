/*
 * Keeps one inventory slot: a sprite showing the held item, a frame marking selection, and the tag
 * saying which item kind it holds. Init must run first, since it caches the manager, up screen,
 * frame sprite, target item size and collider used by the later methods. OnItem counts taps: the
 * first selects the slot and the second opens the up screen for the held tag, calls the delegate
 * set by SetUpEvent, and resets the count. Each change of selection is written to Session under
 * the held tag and reported through OnItemSelected, with an empty string meaning nothing is
 * selected.
 */
using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    public class ItemBox : BaseObject
    {
        [SerializeField]
        private UISprite item;

        [SerializeField]
        private GameObject active_frame;

        private Color initcolor;

        private ItemManager itemmanager;

        private UpScreenManager upscreen;

        private Vector2 itemsize;

        #region プロパティ

        public bool IsItem
        {
            get;
            private set;
        }

        public string ItemName
        {
            get
            {
                // Returns an empty string rather than failing when no sprite is assigned.
                return item != null ? item.spriteName : string.Empty;
            }
        }

        public bool IsActiveFrame
        {
            get { return active_frame.activeSelf; }
            set { active_frame.SetActive(value); }
        }

        /// <summary>
        /// 保持しているアイテムの種類
        /// </summary>
        public string ItemUpobjTag
        {
            get;
            private set;
        }

        /// <summary>
        /// タップした回数
        /// </summary>
        public int TapCount
        {
            get;
            private set;
        }

        public bool IsColl2D
        {
            // With no BoxCollider2D cached this reads false, and the setter does nothing.
            get { return coll2d != null ? coll2d.enabled : false; }
            set
            {
                if (coll2d != null)
                {
                    coll2d.enabled = value;
                }
            }
        }

        public UI2DSprite ActiveSprite
        { get; private set; }
        #endregion

        //! アイテム選択時の処理
        public event System.Action<string> OnItemSelected;
        private BoxCollider2D coll2d;

        private ItemUpDelegate itemup_event;

        public delegate void ItemUpDelegate(string itemuptag);

        public void Init(ItemManager _manager,UpScreenManager _upscreen)
        {
            itemmanager = _manager;
            upscreen = _upscreen;
            ActiveSprite = active_frame.GetComponent<UI2DSprite>();
            itemsize = itemmanager.GetItemSize;
            // The collider is read from this box's own game object.
            coll2d = CacheGameObject.GetComponent<BoxCollider2D>();
            ValueInit();
        }

        public void SetUpEvent(ItemUpDelegate _event)
        {
            itemup_event = _event;
        }

        /// <summary>
        /// 値初期化用
        /// </summary>
        private void ValueInit()
        {
            // タップ回数の初期化
            TapCount = 0;

            // 選択されていないのでfalse
            IsActiveFrame = false;

            // The Session key is the held tag, so an empty slot writes nothing.
            if (!string.IsNullOrEmpty(ItemUpobjTag))
            {
                Session.SetBool(ItemUpobjTag, IsActiveFrame);
            }

            if (OnItemSelected != null)
            {
                OnItemSelected.Invoke(string.Empty);
            }
        }

        /// <summary>
        /// アイテム使用関数
        /// </summary>
        public void OnItem()
        {
            // アイテムでないか一つのUpObjで二回使えないようにしておく
            if (!IsItem || upscreen.GetUpObjTag == ItemUpobjTag) { return; }
            
            // 使用していない可能性があるので、前のアイテムを掴んでたら解除しておく
            itemmanager.ItemBoxCheck(this);
            // ItemUsedToFrame resets the count to 0 after the second tap, so the count only ever
            // reaches 1 or 2 here: tap one selects, tap two opens.
            TapCount++;

            // カウントが一の時は選択状態
            if (TapCount == 1)
            {
                IsActiveFrame = true;
                AudioController.Play("item_select");
            }

            else if (TapCount == 2)
            {
                IsActiveFrame = false;

                // ダブルクリックしたら次のシーンに移行
                upscreen.Show(ItemUpobjTag, itemmanager.IsPrevShow);

                if (itemup_event != null)
                {
                    itemup_event(ItemUpobjTag);
                }

                ItemUsedToFrame();
            }

            if (OnItemSelected != null)
            {
                // After the second tap the frame is off, so listeners receive an empty string, not
                // the tag.
                OnItemSelected.Invoke(IsActiveFrame ? ItemUpobjTag : string.Empty);
            }

            Session.SetBool(ItemUpobjTag, IsActiveFrame);
        }

        /// <summary>
        /// アイテム生成
        /// </summary>
        /// <param name="itemname">画像</param>
        /// <param name="upobjtag">種類</param>
        public void SetItem(string itemname, string upobjtag, bool getsound = true)
        {
            if (getsound && SingletonMonoBehaviour<AudioController>.Instance != null)
            {
                AudioController.Play("get");
            }

            // The tag is stored even when the sprite lookup fails, but IsItem only turns true once
            // the atlas has the sprite.
            ItemUpobjTag = upobjtag;

            // アイテム画像が未設定でない時
            if (!string.IsNullOrEmpty(itemname))
            {
                // アトラスとアイテム名が一致しているか
                if (item.atlas.GetSprite(itemname) != null)
                {
                    item.spriteName = itemname;
                    MakePixel();
                    item.enabled = true;
                    IsItem = true;
                }
                else
                {
                    Debug.LogWarning("アイテム[" + itemname + "]がないよ！");
                }
            }
            else
            {
                Debug.LogWarning("名前が空だよ！");
            }
        }

        private void MakePixel()
        {
            // With OFF the widget keeps its current size.
            if (itemmanager.GetResizeType == ItemManager.ResizeType.OFF)
            {
                return;
            }

            item.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            // Sets the widget to the sprite's native size before any scaling; with a resize type
            // other than ON it stays at that size.
            item.MakePixelPerfect();

            if (itemmanager.GetResizeType == ItemManager.ResizeType.ON)
            {
                // The longer side is fitted and the other follows the aspect ratio; for example a
                // 120x80 sprite with item size (100,100) becomes 100 wide and about 67 high. Equal
                // sides take the height branch.
                if (item.width > item.height)
                {
                    item.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                    item.width = (int)itemsize.x;
                }

                else
                {
                    item.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                    item.height = (int)itemsize.y;
                }
            }
        }

        /// <summary>
        /// アイテム変更
        /// </summary>
        /// <param name="itemname"></param>
        public void ItemChange(string itemname)
        {
            // Reuses the current tag and plays no get sound; after ItemTempUsed the tag is still
            // held, so this brings back a sprite for the same item kind.
            SetItem(itemname, ItemUpobjTag, false);
        }

        /// <summary>
        /// アイテム使用済み
        /// </summary>
        public void ItemUsed()
        {
            if (item == null) { return; }

            ValueInit();
            // The tag is cleared only after ValueInit, so the Session entry under the old tag is
            // first set to false.
            ItemUpobjTag = string.Empty;
            IsItem = false;
            item.enabled = false;

            if (OnItemSelected != null)
            {
                OnItemSelected.Invoke(string.Empty);
            }
        }

        /// <summary>
        /// アイテム使用済み
        /// </summary>
        public void ItemTempUsed()
        {
            if (item == null) { return; }

            ValueInit();
            // Unlike ItemUsed, the tag stays set.
            IsItem = false;
            item.enabled = false;
        }

        /// <summary>
        /// アイテムを挿入して使用した時に使われる
        /// </summary>
        public void ItemUsedToFrame()
        {
            if (item == null) { return; }

            // Clears taps and selection but keeps the sprite, tag and IsItem, so the item stays
            // usable.
            ValueInit();
        }
    }
}
