using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// セーブデータを持つオブジェクトの目印.
    /// Read through UpObjEvent.GetSaveData.
    /// </summary>
    public class SaveDataToObj : MonoBehaviour
    {
    }
}
