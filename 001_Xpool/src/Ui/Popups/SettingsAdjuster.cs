/*
 * Tuning panel that builds one slider row for each physics or input value and writes every change
 * straight into the injected settings objects and the physic materials. On Start it restores the
 * saved ball size from PlayerPrefs JSON, then creates the rows; every change saves it again.
 * Friction and bounciness rows multiply stored defaults; the other rows set absolute values.
 * Destroying the panel resets every setting and every row to its default.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XPool.Table;
using Zenject;

namespace XPool.UI.Popups
{
    public class SettingsAdjuster : MonoBehaviour
    {
        [SerializeField] private PhysicMaterialsSettings _materialsSettings;
        [SerializeField] private Transform _parent;
        [SerializeField] private SettingsAdjusterItem _prefab;
        
        [Inject] private HitSettings _hitSettings;
        [Inject] private BallSettings _ballSettings;
        [Inject] private InputSettings _inputSettings;

        private List<SettingsAdjusterItem> _items;
        private Data _data;
        
        /// <summary>
        /// Persisted form of the adjustable values; it holds only the ball size.
        /// </summary>
        [Serializable]
        public struct Data
        {
            public float BallSettingsSize;
        }

        private void Start()
        {
            InitializeAdjuster();
        }

        /// <summary>
        /// Leaving the panel restores all defaults, so tuning lasts only while it exists; Revert
        /// must run before the list is cleared because it also resets each row.
        /// </summary>
        private void OnDestroy()
        {
            Revert();
            _items.Clear();
        }

        /// <summary>
        /// With no saved JSON nothing changes; otherwise the stored size overwrites the ball
        /// settings before any row is built.
        /// </summary>
        private void LoadData()
        {
            var json = PlayerPrefs.GetString("SettingsAdjusterData", "");
            if (!string.IsNullOrEmpty(json))
            {
                _data = JsonUtility.FromJson<Data>(json);
                
                _ballSettings.Size = _data.BallSettingsSize;
            }
        }

        private void SaveData()
        {
            _data.BallSettingsSize = _ballSettings.Size;

            var json = JsonUtility.ToJson(_data);
            PlayerPrefs.SetString("SettingsAdjusterData", json);
            PlayerPrefs.Save();
        }
        
        private void InitializeAdjuster()
        {
            _items = new List<SettingsAdjusterItem>();

            LoadData();
            
            // Friction
            CreateItem(name: "Friction kf.", startValue: 1.0f, minValue: 0.1f, maxValue: 2.0f, value =>
            {
                // The slider multiplies the default rather than the current value, so 1.0 always
                // gives back the default; e.g. a default dynamic friction of 0.4 at 1.5 becomes
                // 0.6. The cover material has only its dynamic friction scaled.
                _materialsSettings.BallMaterial.dynamicFriction = _materialsSettings.BallDefaultSettings.DynamicFriction * value;
                _materialsSettings.BallMaterial.staticFriction = _materialsSettings.BallDefaultSettings.StaticFriction * value;
                
                _materialsSettings.CoverMaterial.dynamicFriction = _materialsSettings.CoverDefaultSettings.DynamicFriction * value;
            });
            
            // Bounciness
            CreateItem(name: "Bounciness kf.", startValue: 1.0f, minValue: 0.0f, maxValue: 2.0f, value =>
            {
                var minBounceValue = 0.0f;
                var maxBounceValue = 1.0f;
                var newBounciness = _materialsSettings.BallDefaultSettings.Bounciness * value;
                // Results are clamped to 0–1, the range physic material bounciness takes; e.g. a
                // default of 0.8 at factor 2 gives 1.6, which is stored as 1.
                _materialsSettings.BallMaterial.bounciness = Mathf.Clamp(newBounciness, minBounceValue, maxBounceValue);

                newBounciness = _materialsSettings.SideDefaultSettings.Bounciness * value;
                _materialsSettings.SideMaterial.bounciness = Mathf.Clamp(newBounciness, minBounceValue, maxBounceValue);
            });
            
            // Ball slow down 
            CreateItem(name: "Balls slowdown starts at", startValue: _ballSettings.VelocityThreshold, minValue: 0.0f, maxValue: 0.4f, value =>
            {
                _ballSettings.VelocityThreshold = value;; 
            });
            
            // Sensitivity
            CreateItem(
                name: "Cue's movement sensitiv. kf.",
                startValue: _inputSettings.CueSensitivityKf,
                minValue: 1.0f,
                maxValue: 50.0f, value =>
                {
                    _inputSettings.CueSensitivityKf = value;
                });
            
            // Force
            CreateItem(name: "Cue's hit force kf.", startValue: _hitSettings.HitForceKf, minValue: 0.0f, maxValue: 5.0f, value =>
            {
                _hitSettings.HitForceKf = value;
            });
        }

        /// <summary>
        /// Spawns a row under _parent with worldPositionStays false so it keeps its local layout,
        /// passes it the label, range and callback (then a save), and records it so Revert can reset it.
        /// </summary>
        private SettingsAdjusterItem CreateItem(
            string name,
            float startValue,
            float minValue,
            float maxValue,
            Action<float> onItemValueChanged)
        {
            var item = Instantiate(_prefab, _parent, false);
            item.Initialize(name, startValue, minValue, maxValue, value => { onItemValueChanged(value); SaveData(); });
            _items.Add(item);
            return item;
        }
        
        /// <summary>
        /// All four settings objects are reset to their defaults before each row is asked to
        /// revert.
        /// </summary>
        public void Revert()
        {
            _materialsSettings.ResetSettingsToDefault();
            _inputSettings.ResetSettingsToDefault();
            _hitSettings.ResetSettingsToDefault();
            _ballSettings.ResetSettingsToDefault();
            
            _items.ForEach(i=>i.Revert());
        }
    }
}
