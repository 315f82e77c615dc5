/*
 * Selection model asset whose selected value can be any UnityEngine.Object.
 */
using UnityEngine;

namespace ValraRia.Models
{
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/Selection")]
    public class SelectionDataModel : AbstractSelectionDataModel<Object>
    {

    }
}
