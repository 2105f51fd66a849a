/*
 * Copies a scene object's position, scale, tint, draw order and collider shape into a serialisable
 * SpireItemElementData, and applies such data back. The element caches its SpriteRenderer,
 * BoxCollider2D and ParticleSystem, any of which may be absent, in Awake and again on editor
 * validation. Each part is read or written only when present.
 */
using System;
using DG.DeExtensions;
using LogicEngine;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using Sirenix.OdinInspector;

namespace VALSAFEN.Spire
{
    [Serializable]
    [DisallowMultipleComponent]
    public class SpireItemElementData
    {
        public string ID;
        
        public Vector3 Pos = new Vector3();
        /// <summary>
        /// Holds the particle shape scale instead of the transform scale when a ParticleSystem is
        /// attached.
        /// </summary>
        public Vector3 Scale = new Vector3();

        public int SortingOrder = 0;
        public Color Color = new Color();

        public Vector2 ColliderOffset = new Vector2();
        public Vector2 ColliderSize = new Vector2();

        public void Update(SpireItemElement itemElement)
        {
            Pos = itemElement.transform.localPosition;
            Scale = itemElement.transform.localScale;
            if (itemElement.SpriteRenderer != null)
            {
                Color = itemElement.SpriteRenderer.color;
                SortingOrder = itemElement.SpriteRenderer.sortingOrder;
            }
            if (itemElement.Collider != null)
            {
                ColliderOffset = itemElement.Collider.offset;
                ColliderSize = itemElement.Collider.size;
            }
            // Runs last, so it replaces the transform scale read above.
            if (itemElement.ParticleSystem != null)
            {
                Scale = itemElement.ParticleSystem.shape.scale;
            }
        }
    }

    public class SpireItemElement : MonoBehaviour
    {
        [HideInInspector]
        public SpriteRenderer SpriteRenderer;
        [HideInInspector]
        public BoxCollider2D Collider;
        [HideInInspector]
        public ParticleSystem ParticleSystem;

        public SpireItemElementData Data;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            SpriteRenderer = GetComponent<SpriteRenderer>();
            Collider = GetComponent<BoxCollider2D>();
            ParticleSystem = GetComponent<ParticleSystem>();
        }
        
        /// <summary>
        /// Refreshes the cache first because validation can run in the editor before Awake; this
        /// needs Data to be non-null.
        /// </summary>
        private void OnValidate()
        {
            Init();
            UpdateData();
        }

        private void UpdateData()
        {
            Data.Update(this);
        }
        
        public void SetData(SpireItemElementData data)
        {
            transform.localPosition = data.Pos;
            if (SpriteRenderer != null)
            {
                SpriteRenderer.color = data.Color;
            }
            if (Collider != null)
            {
                Collider.size = data.ColliderSize;
                Collider.offset = data.ColliderOffset;
            }

            // Mirrors Update: the scale goes to the particle shape, or to the transform when no
            // particle system exists.
            if (ParticleSystem != null)
            {
                var shape = ParticleSystem.shape;
                shape.scale = data.Scale;
            }
            else
            {
                transform.localScale = data.Scale;
            }
        }

        /// <summary>
        /// Returns the component's own Data instance after refreshing it from the live components,
        /// not a copy.
        /// </summary>
        public SpireItemElementData GetData()
        {
            UpdateData();
            return Data;
        }
    }
}
