/*
 * Adds this object to the OutlineEffect of every camera that has one when it is enabled, and
 * removes it when it is disabled, so those effects' lists follow its enabled state;
 * ExecuteInEditMode makes this happen in the editor too.
 */
using System.Linq;
using UnityEngine;

namespace cakeslice {
    [ExecuteInEditMode]
	[RequireComponent(typeof(Renderer))]
	public class Outline : MonoBehaviour
    {
        public Renderer Renderer { get; private set; }
        
        public int color;
        
        public bool eraseRenderer;

        [HideInInspector]
        public int originalLayer;

        [HideInInspector]
        public Material[] originalMaterials;

        /// <summary>
        /// Awake runs before OnEnable, so Renderer is already set when an effect receives this
        /// outline.
        /// </summary>
        void Awake(){
            Renderer = GetComponent<Renderer>();
        }

        void OnEnable () {
            foreach(var camera in Camera.allCameras.AsEnumerable().Select(c => c.GetComponent<OutlineEffect>()).Where(e => e != null))
            {
                camera.AddOutline(this);
            }
        }

        void OnDisable () {
            foreach (var camera in Camera.allCameras.AsEnumerable().Select(c => c.GetComponent<OutlineEffect>()).Where(e => e != null))
            {
                camera.RemoveOutline(this);
            }
        }
    }
}
