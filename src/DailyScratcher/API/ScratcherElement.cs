/*
 * Serializable data for one scratch-card cell: ScratcherElement holds references to the cell's UI
 * parts and its spawn data, and ScratcherSpawnData describes a prize whose revealed sprite is
 * loaded lazily from Resources by path.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DailyScratcher.API
{
    [Serializable]
    public class ScratcherElement : MonoBehaviour
    {
        public RectTransform rectTransform;
        public Image awardImage;
        public TextMeshProUGUI awardText;
        public Button button;
        public Image coverImage;

        public ScratcherSpawnData scratcherData;

        public Sprite CoverSprite;

        public bool show;
    }

    [Serializable]
    public class ScratcherSpawnData
    {
        public string currencyType = "RK";
        [ValraRia.Attributes.ReadOnly]
        public string revealedImageURL;
        [SerializeField]
        private Sprite m_revealedImage;
        public Sprite revealedImage
        {
            get
            {
                // The load runs only when no sprite is assigned and a path is set. A found sprite
                // is cached in the serialized field, while a failed load leaves it null, so the
                // next get tries again.
                if(m_revealedImage == null && !String.IsNullOrEmpty(revealedImageURL))
                {
                    m_revealedImage = Resources.Load<Sprite>(revealedImageURL);
                }

                return m_revealedImage;
            }
        }
        public string revealText;
        public float spawnWeight;
        public int minMatchCount = 3;
        public int minSpawnCount;
        public int currencyAward;
    }
}
