// Stand-in for the Opsive Third Person Controller asset (Opsive.ThirdPersonController): its event
// system, health, character controller, inventory, items and weapon helpers, as this game calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Opsive.ThirdPersonController
{
    public static class EventHandler
    {
        static readonly Dictionary<(GameObject, string), List<Delegate>> events = new Dictionary<(GameObject, string), List<Delegate>>();

        public static void RegisterEvent(GameObject obj, string eventName, Action handler)
        {
            if (!events.TryGetValue((obj, eventName), out List<Delegate> handlers))
            {
                events[(obj, eventName)] = handlers = new List<Delegate>();
            }
            handlers.Add(handler);
        }

        public static void ExecuteEvent(GameObject obj, string eventName)
        {
            foreach (Action handler in Handlers(obj, eventName).OfType<Action>())
                handler();
        }

        /// <summary>
        /// This stub only has RegisterEvent for a plain Action, so no Action&lt;T&gt; handler can
        /// be registered and this call reaches none; Opsive's EventHandler also registers handlers
        /// that take arguments.
        /// </summary>
        public static void ExecuteEvent<T>(GameObject obj, string eventName, T arg)
        {
            foreach (Action<T> handler in Handlers(obj, eventName).OfType<Action<T>>())
                handler(arg);
        }

        static Delegate[] Handlers(GameObject obj, string eventName)
        {
            return events.TryGetValue((obj, eventName), out List<Delegate> handlers) ? handlers.ToArray() : new Delegate[0];
        }
    }

    /// <summary>Damage takes the shield first; nothing while invincible or dead; death runs "OnDeath".</summary>
    public class Health : MonoBehaviour
    {
        public float MaxHealth = 100;
        public float MaxShield;
        public bool Invincible;

        public float CurrentHealth { get; private set; }
        public float CurrentShield { get; private set; }

        void Start()
        {
            CurrentHealth = MaxHealth;
            CurrentShield = MaxShield;
        }

        public void SetHealthAmount(float amount) { CurrentHealth = amount; }
        public void SetShieldAmount(float amount) { CurrentShield = amount; }

        /// <summary>
        /// Position, force, attacker and hit object are ignored here and only "OnDeath" is sent,
        /// whereas Opsive's Health also applies the force and raises its damage events.
        /// </summary>
        public void Damage(float amount, Vector3 position, Vector3 force, GameObject attacker, GameObject hitGameObject)
        {
            if (Invincible || CurrentHealth <= 0)
                return;
            float absorbed = Mathf.Min(amount, CurrentShield);
            CurrentShield -= absorbed;
            CurrentHealth -= amount - absorbed;
            if (CurrentHealth <= 0)
                Die();
        }

        public void InstantDeath()
        {
            if (CurrentHealth > 0)
                Die();
        }

        void Die()
        {
            CurrentHealth = 0;
            CurrentShield = 0;
            EventHandler.ExecuteEvent(gameObject, "OnDeath");
        }
    }

    public class CharacterHealth : Health
    {
    }

    public class RigidbodyCharacterController : MonoBehaviour
    {
        public float RootMotionSpeedMultiplier = 1;
        public bool Aiming { get; private set; }
        public bool Aim { set { Aiming = value; } }
    }

    public class ItemType : ScriptableObject
    {
        public int ID;
    }

    public class PrimaryItemType : ItemType
    {
    }

    public class ConsumableItemType : ItemType
    {
    }

    public class Item : MonoBehaviour
    {
        public ItemType ItemType;
        public string ItemName;
    }

    public class ShootableWeapon : Item
    {
        public float m_HitscanDamageAmount = 10;
    }

    public class MeleeWeapon : Item
    {
        public float m_DamageAmount = 10;
    }

    /// <summary>Counts items by ID; equipping a primary item held among the children makes it the current one.</summary>
    public class Inventory : MonoBehaviour
    {
        [Serializable]
        public class ItemAmount
        {
            public ItemType ItemType;
            public int Amount;

            public void Initialize(ItemType itemType, int amount)
            {
                ItemType = itemType;
                Amount = amount;
            }
        }

        readonly Dictionary<int, int> counts = new Dictionary<int, int>();
        Item current;

        public void PickupItem(int itemID, int amount, bool equip, bool immediatePickup)
        {
            counts[itemID] = counts.GetValueOrDefault(itemID) + amount;
            Item item = GetComponentsInChildren<Item>().FirstOrDefault(i => i.ItemType.ID == itemID);
            if (equip && item && item.ItemType is PrimaryItemType)
                current = item;
        }

        public Item GetCurrentItem(Type itemType)
        {
            return current && itemType.IsInstanceOfType(current.ItemType) ? current : null;
        }

        public int GetItemCount(ItemType itemType)
        {
            return counts.GetValueOrDefault(itemType.ID);
        }
    }

    public class ItemPickup : MonoBehaviour
    {
        public Inventory.ItemAmount[] ItemList;
    }

    /// <summary>The animator is not simulated: respawning has no animation state to reset.</summary>
    public class AnimatorMonitor : MonoBehaviour
    {
        public void OnRespawn()
        {
        }
    }

    /// <summary>Nothing is drawn: the flash is the spawned object itself.</summary>
    public class MuzzleFlash : MonoBehaviour
    {
        public void Show()
        {
        }
    }

    public static class ObjectPool
    {
        /// <summary>
        /// This always makes a new copy, whereas Opsive's pool reuses instances that were returned
        /// to it.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            return UnityEngine.Object.Instantiate(original, position, rotation, parent);
        }
    }

    public static class Utility
    {
        public static T GetComponentForType<T>(GameObject obj)
        {
            return obj.GetComponent<T>();
        }
    }

    public static class LayerManager
    {
        public static void IgnoreCollision(Collider first, Collider second)
        {
            Physics.IgnoreCollision(first, second);
        }
    }

    /// <summary>Flies along its direction at its speed.</summary>
    public class Projectile : MonoBehaviour
    {
        public float m_Speed = 50;
        Vector3 direction;

        /// <summary>
        /// Torque and originator are ignored and nothing is ever hit, unlike Opsive's Projectile,
        /// which applies the torque and damages what it collides with.
        /// </summary>
        public void Initialize(Vector3 direction, Vector3 torque, GameObject originator)
        {
            this.direction = direction.normalized;
        }

        void Update()
        {
            transform.position += direction * m_Speed * Time.deltaTime;
        }
    }
}
