/*
 * Spins the object around z every frame; Explosion, run from Start when startExplosion is set,
 * makes that spin speed up, queues effects on the object's effect processor and schedules the
 * object's destruction after twice explosTime.
 */
using UnityEngine;
using Fx;

public class BombFx : MonoBehaviour {

    public Transform gr;
    public bool startExplosion = false;
    bool isExplosion = false;

    public float speedRot = 360;    // град/сек
    public float explosAcс = 180;   // град/сек2
    public float explosTime = 1.5f;
    public Vector2 dirMove = Vector2.right;

    void Start()
    {
        if (startExplosion)
            Explosion();
    }

	void Update () {
        // After Explosion, speed grows by explosAcс each second: with the defaults it goes from
        // 360 to 630 deg/s over 1.5 s.
        if (isExplosion)
            speedRot += explosAcс * Time.deltaTime;

        transform.localEulerAngles += Vector3.back * speedRot * Time.deltaTime;
    }

    public void Explosion()
    {
        isExplosion = true;

        var ep = FxManager.GetEffectProc(gameObject);
        ep.AddEffect(new FxMoveTo(gr.gameObject, explosTime)
        {
            to = dirMove * 0.76f, isLocal = true,
            isNext = true
        });
        ep.AddEffect(new Effect(null, explosTime * 0.85f));
        ep.AddEffect(new FxScaleTo(gameObject, explosTime * 0.15f) { to = Vector3.zero });
        Destroy(gameObject, explosTime * 2);
    }
}
