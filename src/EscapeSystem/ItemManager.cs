using UnityEngine;
using GameExtention;

namespace EscapeSystem
{
    /// <summary>
    /// アイテム管理.
    /// The inventory's ItemBoxes (the children of this object, in order) and the selected item.
    /// </summary>
    [AddComponentMenu("EscapeSystem/Item/ItemManager")]
    public class ItemManager : BaseObject
    {
        /// <summary>
        /// 表示サイズ.
        /// </summary>
        [SerializeField]
        private Vector2 itemsize = new Vector2(80f, 80f);
        /// <summary>
        /// アイテムのアップで直前のアップを残すか.
        /// </summary>
        [SerializeField]
        private bool isprevshow = false;
        [SerializeField]
        private ResizeType resizetype = ResizeType.ON;

        ItemBox[] itemboxes = new ItemBox[0];
        ItemBox selectbox;

        public Vector2 GetItemSize { get { return itemsize; } }
        public bool IsPrevShow { get { return isprevshow; } }
        public ResizeType GetResizeType { get { return resizetype; } }

        /// <summary>
        /// 選択中のアイテムのタグ.
        /// "" when none is selected.
        /// </summary>
        public string SelectedItem { get { return selectbox != null ? selectbox.ItemUpobjTag : string.Empty; } }

        /// <summary>
        /// 初期化.
        /// </summary>
        public void Init(BaseGameManager manager)
        {
            itemboxes = GetComponentsInChildren<ItemBox>(true);
            foreach (ItemBox box in itemboxes)
            {
                box.OnItemSelected += (uptag) =>
                {
                    if (!string.IsNullOrEmpty(uptag)) selectbox = box;
                    else if (selectbox == box) selectbox = null;
                };
                box.Init(this, manager.GetUpScreen);
                box.SetUpEvent(ItemUp);
            }
        }

        /// <summary>
        /// アイテム入手.
        /// Into the first empty box.
        /// </summary>
        public void ItemGet(string itemname, string upobjtag, bool getsound)
        {
            foreach (ItemBox box in itemboxes)
            {
                if (!box.IsItem)
                {
                    box.SetItem(itemname, upobjtag, getsound);
                    return;
                }
            }
            Debug.LogWarning(string.Format("アイテム[{0}]を入れる場所がありません！", upobjtag));
        }

        /// <summary>
        /// アイテム使用.
        /// Empties the boxes holding these tags.
        /// </summary>
        public void ItemUsed(params string[] upobjtags)
        {
            foreach (string upobjtag in upobjtags)
            {
                foreach (ItemBox box in itemboxes)
                {
                    if (box.IsItem && box.ItemUpobjTag == upobjtag) box.ItemUsed();
                }
            }
        }

        /// <summary>
        /// アイテム画像の変更.
        /// </summary>
        public void ItemTexChange(string itemname, string upobjtag)
        {
            foreach (ItemBox box in itemboxes)
            {
                if (box.ItemUpobjTag == upobjtag) box.ItemChange(itemname);
            }
        }

        /// <summary>
        /// 選択したボックス以外の選択を解除.
        /// </summary>
        public void ItemBoxCheck(ItemBox itembox)
        {
            foreach (ItemBox box in itemboxes)
            {
                if (box != itembox && box.TapCount > 0) box.ItemUsedToFrame();
            }
        }

        /// <summary>
        /// 全ての選択を解除.
        /// </summary>
        public void AllItemDisableFrame()
        {
            foreach (ItemBox box in itemboxes)
            {
                if (box.TapCount > 0) box.ItemUsedToFrame();
            }
        }

        /// <summary>
        /// An item's close-up was opened from its box: no item stays selected.
        /// </summary>
        void ItemUp(string itemuptag)
        {
            AllItemDisableFrame();
        }

        /// <summary>
        /// リサイズの種類.
        /// </summary>
        public enum ResizeType
        {
            OFF,
            ON,
        }
    }
}
