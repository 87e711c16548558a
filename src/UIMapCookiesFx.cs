/*
 * At start, splits the map's child Images into groups, one per level button. Buttons are taken in
 * child order, and each claims every still-unclaimed image lying lower on screen. Groups are keyed
 * by zero-based level index, and the groups of levels below the saved current level are hidden.
 * When the map reports a new level, that level's images reappear and are flung off with gravity,
 * spin and fade, staggered per image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Fx;

public class UIMapCookiesFx : MonoBehaviour 
{
    private class LevelCooki
    {
        public Transform levelBtn;
        public List<GameObject> cookies;
    }
    public Transform levels;
    public Transform CoociPrefabPS;
    /// <summary>
    /// Key is the button's indexLevel minus 1; Add throws if two buttons share an index.
    /// </summary>
    private Dictionary<int,LevelCooki> dicLevels = new Dictionary<int, LevelCooki>();

    /// <summary>
    /// Probability from 0 to 1 that a particle effect is attached to a flung image.
    /// </summary>
    public float chancePS = 0.5f;

	// Use this for initialization
	void Start () 
    {
        MapUI.current.OnNewLevelTriger += OnNewLevel;
        Image[] images = GetComponentsInChildren<Image>();

        for(int i=0;i<levels.childCount;i++)
        {
            List<GameObject> arrCookies = new List<GameObject>();
            Transform levelBtn = levels.GetChild(i);

            for(int j=0;j<images.Length;j++)
            {
                Image img = images[j];
                if(img==null)
                    continue;
                
                Transform t = img.transform;
                if(t.position.y < levelBtn.position.y)
                {
                    // Nulling the slot means each image belongs to the first button, in child
                    // order, that lies above it.
                    images[j] = null;
                    arrCookies.Add(t.gameObject);
                }
            }

            // Sorted by ascending y, so the lowest image gets the smallest delay in OnNewLevel.
            arrCookies.Sort((GameObject tr1, GameObject tr2) => 
                tr1.transform.position.y.CompareTo(tr2.transform.position.y)
            );

            // Buttons with no images below them get no group.
            if(arrCookies.Count>0)
            {
                LevelCooki lc = new LevelCooki();
                lc.cookies = arrCookies;
                lc.levelBtn = levelBtn;
                dicLevels.Add(levelBtn.GetComponent<UIMapLevel>().indexLevel-1, lc);
            }
        }
        foreach(KeyValuePair<int, LevelCooki> pair in dicLevels)
        {
            if(pair.Key < GameSave.inst.currentLevel)
            {
                foreach(GameObject go in pair.Value.cookies)
                    go.SetActive(false);
            }
        }
	}

    void ShowFx(GameObject go, float delay, float dir)
    {
        float time = 1f;
        go.SetActive(true);

        // Random.value lies in 0..1, so 0.5 attaches particles to about half the images.
        if(CoociPrefabPS != null && chancePS > Random.value)
        {
            Transform t = Instantiate(CoociPrefabPS);
            t.GetComponent<ParticleSystem>().startDelay = delay;
            t.SetParent(go.transform, false);
        }
        EffectProc ep = FxManager.GetEffectProc(go);
                
        // A blank step of length delay comes first, so the motion, spin and fade start after it.
        ep.AddEffect(new Effect(go, delay));
        // Initial velocity: x is 0.2 to 1 times dir and y is 0.5 to 1, both times 7, under a
        // downward gravity of 9.
        ep.AddEffect(new UIGravityFx(go, time)
            {velocity = new Vector2(dir*Random.Range(0.2f, 1f), Random.Range(0.5f, 1f))*7f, gravity = Vector2.down*9.0f,
                isNext = true
            }
        );
        ep.AddEffect(new FxRotateTo(go, time){to = Vector3.forward * Random.Range(-360f, 360f), isNext = true});
        ep.AddEffect(new UIImageFadeFx(go, time)
            {alphaMin = 0f, alphaMax = 1f, isNext = true, transitionFunction = Transitions.easeIn
            }
        );
    }

    public void OnNewLevel(int level)
    {
        LevelCooki lc;
        if(dicLevels.TryGetValue(level-1, out lc))
        {
            float delay = 0.0f;
            foreach(GameObject go in lc.cookies)
            {
                // dir is -1 when the image is left of the button, so each image flies away from
                // the button.
                float dir = lc.levelBtn.position.x>go.transform.position.x?-1.0f:1.0f;
                ShowFx(go, delay, dir);
                // Example: four images start at 0, 0.05, 0.1 and 0.15 seconds.
                delay += 0.05f;
            }
        }
    }
}
