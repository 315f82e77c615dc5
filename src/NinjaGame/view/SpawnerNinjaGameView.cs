/*
 * Spawns clusters of fruit and bombs below or above the game camera's view until the game's
 * remaining time runs short. RunSpawner starts a single loop that, for each cluster, reads its
 * parameters through Settings.LerpOverDuration. It then places each object at random within a
 * horizontal band and waits between objects and between clusters. StopSpawner stops every
 * coroutine on this view.
 */
using NinjaGame.ext;
using NinjaGame.model;
using strange.extensions.context.impl;
using strange.extensions.mediation.impl;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace NinjaGame.view {
  public class SpawnerNinjaGameView : View {
    public GameObject FruitPrefab;
    public GameObject BombPrefab;
    private Camera GameCam;

    void Awake() {
      GameCam = GameObject.FindGameObjectWithTag ("NinjaCam").GetComponent<Camera>();
    }
    /// <summary>
    /// Run the Spawner
    /// </summary>
    public void RunSpawner (ModelNinjaGameSettings Settings) {
      StartCoroutine (SpawnCluster (Settings));
    }

    public void StopSpawner () {
      StopAllCoroutines ();
    }

    public IEnumerator SpawnCluster (ModelNinjaGameSettings Settings) {
      Canvas canvas = GetComponentInParent<Canvas>();
      float cameraDistance = canvas.transform.position.z - GameCam.transform.position.z;

      while (true) {
        // A random roll below the top-spawn chance makes the whole cluster fall from above instead
        // of being thrown up from below.
        bool spawnFromTop = Settings.LerpOverDuration (Settings.ChanceToSpawnOnTop) > Random.Range (0f, 1f);
        int spawnCount = Mathf.FloorToInt (Settings.LerpOverDuration (Settings.ObjectsPerCluster));
        float bombRate = Settings.LerpOverDuration (Settings.BombChance);
        int maxBombs = Mathf.FloorToInt (Settings.LerpOverDuration (Settings.MaxBombsPerCluster));
        float burstSpawnDelay = Settings.LerpOverDuration (Settings.SpawnDelayInCluser);
        // The band width is kept between 0.1 and 0.9 of the viewport. Its centre is chosen so the
        // band stays within 0.05..0.95. For example, a width of 0.4 gives a centre between 0.25
        // and 0.75.
        float spawnWidth = Mathf.Clamp (Settings.LerpOverDuration (Settings.ClusterSpread), 0.1f, 0.9f);
        var spawnCenter = UnityEngine.Random.Range (0.05f + (spawnWidth / 2), 0.95f - (spawnWidth / 2));
				
        //Check that we have time to spawn a cluster
        float spawnpadding = Settings.LerpOverDuration (Settings.ScreenTime) + burstSpawnDelay * (spawnCount - 1);
        // If the remaining duration is shorter than one screen time plus the delays inside the
        // cluster, spawning ends for good. For example, screen time 4, delay 0.2 and 5 objects
        // need 4.8.
        if (Settings.GameCurrentDuration < spawnpadding) {
          yield break;
        } 
				
        while (spawnCount > 0) {
          //Check if we will be trying to spawn a bomb first
          float bombChance = Random.Range (0f, 1f);
          GameObject targetPrefab;
          // A bomb is chosen while the cluster's bomb limit lasts and a random roll falls below
          // the bomb rate.
          if (BombPrefab != null && maxBombs > 0 && bombRate > bombChance) {
            maxBombs--;
            targetPrefab = BombPrefab;
          } else if (FruitPrefab == null) {
            // With no fruit prefab, the slot is used up and the loop waits one frame.
            spawnCount--;
            yield return null;
            continue;
          } else {
            targetPrefab = FruitPrefab;
          }
					
					
          // Objects start half a viewport below the bottom, or at 1.5 above, inside the band. A
          // random depth offset of up to 5 units is added in world space.
          Vector3 spawnLocation  = new Vector3(spawnCenter + UnityEngine.Random.Range(spawnWidth * -.5f, spawnWidth * .5f),spawnFromTop ? 1.5f : -0.5f, cameraDistance);
          spawnLocation = GameCam.ViewportToWorldPoint (spawnLocation) + Vector3.forward * UnityEngine.Random.Range(-5f, 5f);

          GameObject slashable = Instantiate (targetPrefab, spawnLocation, Quaternion.identity) as GameObject;
          spawnCount--;
          slashable.transform.SetParent (transform);
          // After parenting keeps the world scale, local scale is reset to one so the object takes
          // on the spawner's scale.
          slashable.transform.localScale = Vector3.one;
          slashable.transform.position = spawnLocation;
          
          SlashableMovementNinjaGameView script = slashable.GetComponent<SlashableMovementNinjaGameView> ();
          if (script != null) {
            // Objects falling from the top use the drop path instead of the thrown arc. This is
            // set before SetActive so that OnEnable sees it.
            script.IsThrown = !spawnFromTop;
          }
          slashable.SetActive (true);
          yield return new WaitForSeconds (burstSpawnDelay);
          
        }

        yield return new WaitForSeconds (Settings.LerpOverDuration (Settings.ClusterFrequency));
      }

    }

    protected override void OnDestroy () {
      base.OnDestroy ();
      if (Context.firstContext != null) {
        Context.firstContext.RemoveView (this);
      }
    }

  }

}
