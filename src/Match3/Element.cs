/*
 * Shows a match-3 piece's kind and bonus by switching child objects on and off. Setting type or
 * bonusType stores the value and redraws only when it changes. Awake redraws both once, so the
 * defaults (int.MinValue and None) hide both groups. Under typeGr the child whose index equals
 * type is shown; under bonusGr the child named like the bonus enum value is shown.
 */
using UnityEngine;
using Fx;

namespace Match3
{
    public class Element : MonoBehaviour
    {
        [SerializeField]
        private GameObject bonusGr = null;
        [SerializeField]
        private GameObject typeGr = null;
        public Fx.EffectProc fxProc = null;

        private BonusType _bonusType = BonusType.None;
        /// <summary>
        /// Any negative value counts as no kind and hides typeGr entirely.
        /// </summary>
        private int _type = int.MinValue;

        #region Properties
        public BonusType bonusType
        {
            get { return _bonusType; }
            set
            {
                // An equal value returns here, so assigning the same bonus again skips the redraw.
                if (_bonusType == value)
                    return;
                _bonusType = value;

                RefreshBonus();
            }
        }
        public int type
        {
            get { return _type; }
            set
            {
                if (_type == value)
                    return;
                _type = value;

                RefreshType();
            }
        }
        #endregion

        void Awake()
        {
            fxProc = Fx.FxManager.GetEffectProc(gameObject);

            RefreshType();
            RefreshBonus();
        }

        void RefreshType()
        {
            if (typeGr == null)
                return;

            typeGr.SetActive(type >= 0);
            if (!typeGr.activeSelf)
                return;
            
            // Children are matched by position: type 2 shows the third child and hides the rest,
            // and a type past the last index leaves every child hidden while typeGr stays active.
            for(int i = 0; i < typeGr.transform.childCount; i++)
            {
                typeGr.transform.GetChild(i).gameObject.SetActive(i == type);
            }
        }

        void RefreshBonus()
        {
            if (bonusGr == null)
                return;

            bonusGr.SetActive(bonusType != BonusType.None);
            if (!bonusGr.activeSelf)
                return;

            // Every child is switched off first so the previous bonus never stays visible; if no
            // child has the enum's name, none is shown.
            for (int i = 0; i < bonusGr.transform.childCount; i++)
            {
                bonusGr.transform.GetChild(i).gameObject.SetActive(false);
            }

            Transform tr = bonusGr.transform.Find(bonusType.ToString());
            if (tr)
            {
                tr.gameObject.SetActive(true);
            }
        }
    }
}
