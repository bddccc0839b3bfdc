using Lean;
using UnityEngine;

namespace SymeRio
{
    /// <summary>
    /// An enemy's shot, spawned by RangedAttack. Init aims it at the victim, or the way the shooter
    /// faces when there is none; it flies straight at _speed and the player it touches takes Damage
    /// through the shooter's DealDamage. Pooled shots go back to their pool, others are destroyed.
    /// </summary>
    public class RangedProjectile : MonoBehaviour
    {
        [SerializeField]
        private int _damage = 10;

        [SerializeField]
        private float _speed = 10f;

        [SerializeField]
        private float _pushHeight;

        [SerializeField]
        private float _pushForce;

        private DealDamage _dealDamage;

        private Vector3 _direction;

        /// <summary>
        /// Set by the pool's OnSpawn message; RangedAttack instantiates some shots directly.
        /// </summary>
        private bool _pooled;

        public int Damage
        {
            get
            {
                return _damage;
            }
            set
            {
                _damage = value;
            }
        }

        public void Init(DealDamage dealDamage, Transform victim)
        {
            _dealDamage = dealDamage;

            _direction = victim != null
                ? (victim.position - transform.position).normalized
                : dealDamage.transform.TransformDirection(new Vector3(0f, 0f, 1f));
        }

        private void OnSpawn()
        {
            _pooled = true;
        }

        private void Update()
        {
            transform.position = transform.position + _direction * _speed * Time.deltaTime;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            _dealDamage.Attack(other.gameObject, _damage, _pushHeight, _pushForce);

            if (_pooled)
            {
                LeanPool.Despawn(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
