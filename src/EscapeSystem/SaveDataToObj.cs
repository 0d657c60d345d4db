using UnityEngine;

namespace EscapeSystem
{
    /// <summary>
    /// セーブデータを持つオブジェクトの目印 (read through UpObjEvent.GetSaveData).
    /// </summary>
    public class SaveDataToObj : MonoBehaviour
    {
    }
}
