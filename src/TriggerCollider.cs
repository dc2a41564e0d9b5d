using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Trigger check that tells whether it touches something on layer_valid (a wall, the ground, a
/// target). Contacts are kept from OnTriggerEnter until OnTriggerExit.
/// </summary>
public class TriggerCollider : MonoBehaviour
{
    [Header("Setup")]
    public LayerMask layer_valid;

    private List<Collider> list_contacts = new List<Collider>();

    /// <summary>
    /// Colliders switched off by DisableEnableCollision (platforms of the other polarity); they
    /// stay in contact but don't count until enabled again.
    /// </summary>
    private List<Collider> list_disabledColliders = new List<Collider>();

    // -----------------------------------------------------

    public void OnTriggerEnter(Collider collider)
    {
        if (!StaticMethods.CheckGameObjectLayer(collider.gameObject, layer_valid))
        {
            return;
        }

        if (!list_contacts.Contains(collider))
        {
            list_contacts.Add(collider);
        }
    }

    public void OnTriggerExit(Collider collider)
    {
        list_contacts.Remove(collider);
    }

    // -----------------------------------------------------

    public bool GetValidContact()
    {
        return GetLastCollider() != null;
    }

    /// <summary>
    /// The latest contact that counts, or null.
    /// </summary>
    public Collider GetLastCollider()
    {
        for (int i = list_contacts.Count - 1; i >= 0; i--)
        {
            if (!list_disabledColliders.Contains(list_contacts[i]))
            {
                return list_contacts[i];
            }
        }

        return null;
    }

    public void DisableEnableCollision(bool disable, Collider collider)
    {
        if (disable)
        {
            if (!list_disabledColliders.Contains(collider))
            {
                list_disabledColliders.Add(collider);
            }
        }
        else
        {
            list_disabledColliders.Remove(collider);
        }
    }

    /// <summary>
    /// Forgets every contact: one still touching counts again only after a new OnTriggerEnter.
    /// </summary>
    public void Reset()
    {
        list_contacts.Clear();
    }
}
