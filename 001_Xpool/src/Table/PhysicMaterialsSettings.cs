/*
 * ScriptableObject asset holding the ball, cover and side PhysicMaterials, together with default
 * friction and bounciness values for each. ResetSettingsToDefault writes those defaults back onto
 * the three material objects, undoing any runtime tweaks. Because the materials are referenced
 * objects, the change reaches whatever uses them.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

namespace XPool.Table
{
    [CreateAssetMenu(menuName = "Configurations/Physic Materials Settings", fileName = "PhysicMaterialSettings")]
    public class PhysicMaterialsSettings : ScriptableObject
    {
        [Serializable]
        public struct PhysicSettings
        {
            public float DynamicFriction;
            public float StaticFriction;
            public float Bounciness;
        }

        [Header("Default materials values:")]
        [FormerlySerializedAs("_ballPhysicSetting"), SerializeField]
        private PhysicSettings _defaultBallPhysicSettings;
        
        [FormerlySerializedAs("_coverPhysicSetting"), SerializeField]
        private PhysicSettings _defaultCoverPhysicSettings;

        [FormerlySerializedAs("_sidePhysicSetting"), SerializeField]
        private PhysicSettings _defaultSidePhysicSettings;

        /// <summary>
        /// ResetSettingsToDefault overwrites these materials, so all three must be assigned or the
        /// reset fails on the first unassigned one.
        /// </summary>
        [Header("Physics materials:"), SerializeField]
        private PhysicMaterial _ball;
        
        [SerializeField]
        private PhysicMaterial _cover;
        
        [SerializeField]
        private PhysicMaterial _side;

        public PhysicMaterial BallMaterial => _ball;
        public PhysicMaterial CoverMaterial => _cover;
        public PhysicMaterial SideMaterial => _side;
        public PhysicSettings BallDefaultSettings => _defaultBallPhysicSettings;
        public PhysicSettings SideDefaultSettings => _defaultSidePhysicSettings;
        public PhysicSettings CoverDefaultSettings => _defaultCoverPhysicSettings;

        /// <summary>
        /// Copies each default triple, field by field, into its matching material: ball, then
        /// cover, then side.
        /// </summary>
        public void ResetSettingsToDefault()
        {
            _ball.bounciness = _defaultBallPhysicSettings.Bounciness;
            _ball.dynamicFriction = _defaultBallPhysicSettings.DynamicFriction;
            _ball.staticFriction = _defaultBallPhysicSettings.StaticFriction;

            _cover.bounciness = _defaultCoverPhysicSettings.Bounciness;
            _cover.dynamicFriction = _defaultCoverPhysicSettings.DynamicFriction;
            _cover.staticFriction = _defaultCoverPhysicSettings.StaticFriction;
            
            _side.bounciness = _defaultSidePhysicSettings.Bounciness;
            _side.dynamicFriction = _defaultSidePhysicSettings.DynamicFriction;
            _side.staticFriction = _defaultSidePhysicSettings.StaticFriction;
        }
    }
}
