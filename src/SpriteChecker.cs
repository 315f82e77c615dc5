/*
 * Declares SpriteChecker, an empty class with no members.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Assets.Scripts.ThemeSwapping;

public class SpriteChecker
{
    
}
