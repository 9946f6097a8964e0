/*
 * Clickable GDPR text raising the link type clicked, terms of use or privacy policy.
 */
using System;
using Infra.Core;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

namespace XPool.UI.Popups
{
    public enum GdprLinkType
    {
        TermOfUse,
        PrivacyPolicy
    }
    
    public interface IGdprLink
    {
        event Action<GdprLinkType> LinkClicked;
    }
}
