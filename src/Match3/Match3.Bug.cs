/*
 * Drives one bug's look: its animator starts after a random delay of up to one second, RefreshType
 * shows only the child of types at that index, and Move plays move, then idle one second later.
 */
using UnityEngine;

namespace Match3
{
    public class Bug : MonoBehaviour
    {
        public Animator animator;
        public GameObject[] types;

        private void Start()
        {
            animator.enabled = false;
            Invoke("StartAnim", Random.value);
        }

        void StartAnim()
        {
            animator.enabled = true;
        }

        public void RefreshType(int type)
        {
            for (int i = 0; i < types.Length; i++)
                types[i].SetActive(i == type);
        }

        public void Move()
        {
            animator.Play("move");
            Invoke("StopMove",  1);
        }

        public void StopMove()
        {
            animator.Play("idle");
        }
    }
}
