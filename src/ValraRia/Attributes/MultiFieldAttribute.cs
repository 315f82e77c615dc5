/*
 * Property attribute holding an optional array of label strings and a matching GUIContent array
 * built once when it is constructed.
 */
using UnityEngine;

namespace ValraRia.Attributes
{
    public class MultiFieldAttribute : PropertyAttribute
    {
        public string[] labels;
        public GUIContent[] contentLabels;

        public MultiFieldAttribute()
        {
            this.labels = null;
            this.contentLabels = new GUIContent[0];
        }
        /// <summary>
        /// A null labels array gives an empty contentLabels, so contentLabels is never null.
        /// Otherwise each label is wrapped at the same index.
        /// </summary>
        public MultiFieldAttribute(string[] labels)
        {
            this.labels = labels;
            if (labels != null)
            {
                int limit = labels.Length;
                this.contentLabels = new GUIContent[limit];
                for (int i = 0; i < limit; i++)
                {
                    this.contentLabels[i] = new GUIContent(labels[i]);
                }
            }
            else
            {
                this.contentLabels = new GUIContent[0];
            }
        }
    }
}
