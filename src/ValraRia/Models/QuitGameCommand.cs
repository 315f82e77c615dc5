/*
 * Quits the application through Application.Quit. QuitGame passes a null state, which works
 * because Execute never reads it.
 */
using UnityEngine;
using ValraRia.API;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "Quit Game Command", menuName = "ScriptableObject Asset/ValraRia/Delegators/Commands/Quit Game")]
    public class QuitGameCommand : DelegatorCommandData
    {
        public void QuitGame()
        {
            Execute(null);
        }

        public override void Execute(CommandStateCache State)
        {
            Application.Quit();
        }
    }
}
