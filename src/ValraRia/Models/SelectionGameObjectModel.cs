/*
 * Selection model asset whose selected value is restricted to a GameObject.
 */
using UnityEngine;

namespace ValraRia.Models
{
    [CreateAssetMenu(menuName = "ScriptableObject Asset/ValraRia/Models/GameObject Selection")]
    public class SelectionGameObjectModel : AbstractSelectionDataModel<GameObject>
    {

    }
}
