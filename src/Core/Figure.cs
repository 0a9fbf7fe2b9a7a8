namespace Core
{
    using UnityEngine;

    [AddComponentMenu("Core/Figure")]
    public class Figure:MonoBehaviour
    {
        /// <summary>
        /// The layer the figure's game object is on, so that a painting's camera that sees only
        /// that layer draws it.
        /// </summary>
        public int Index
        {
            get
            {
                return gameObject.layer;
            }
            set
            {
                gameObject.layer = value;
            }
        }
    }
}
