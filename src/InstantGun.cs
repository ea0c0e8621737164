/*
 * Drives a cone-shaped, instant-hit weapon that turns toward the mouse and, while Fire1 is held,
 * strikes targets once per tick and sprays short-lived impact effects. Update carries the whole
 * firing path: it aims, steers the particle rotation, runs the tick timer, and calls HitEnemies
 * first, falling back to CheckCollision on tagged objects only when HitEnemies finds nothing.
 * Boost and Unboost arrive through Messenger events; they share range, multiplier, the active
 * particle system and the boost timer with Update. OnGUI draws a pulsing HUD glow that Transit
 * cross-fades through iTween callbacks whenever boost starts or ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Advanced instant gun.
/// Supports a timed boost mode.
/// </summary>
public class InstantGun : Weapon
{

    /// <summary>
    /// HUD textures loaded from Resources in Start; OnGUI draws the glow pair under the gun icon.
    /// </summary>
    private Texture2D iconGun;
    private Texture2D iconGlowBlue;
    private Texture2D iconGlowYellow;

    public int damage;
    public float procPerSec;
    public float range;
    /// <summary>
    /// Unboosted range, captured in Start, that Boost scales from and Unboost restores.
    /// </summary>
    private float cachedRange;
    public float angle;
    public float radius;

    public GameObject impact;
    public GameObject explosion;

    /// <summary>
    /// Seconds that Fire2 suspends firing, audio and the boost countdown.
    /// </summary>
    public float stopTime = 0.5f;

    /// <summary>
    /// Circles recorded for targets struck on the last tick. They are cleared only when a new tick
    /// fires, so Update keeps spraying impacts on them every frame in between.
    /// </summary>
    private List<Circle> enemyPositions;
    /// <summary>
    /// Countdown to the next damage tick, reloaded from tickRate.
    /// </summary>
    private float timer;
    private float stopTimer;
    private float tickRate;

    private bool isBoostEnabled;
    public GameObject unboost;
    public GameObject boosted;
    /// <summary>
    /// Buffer for GetParticles; at most 1000 live particles are read back and re-rotated each
    /// frame.
    /// </summary>
    private ParticleSystem.Particle[] particles = new ParticleSystem.Particle[1000];
    private ParticleSystem activeps;
    /// <summary>
    /// Scales both damage and range while boosted; 1 otherwise.
    /// </summary>
    private float multiplier = 1.0f;
	/// <summary>
	/// Seconds of boost left, counted down by BoostUpdate; boostTimerOriginal keeps the full
	/// duration for the HUD pulse and for the reset in Unboost.
	/// </summary>
	public float boostTimer = 1.0f;
	public float boostTimerOriginal = 1.0f;

    private float degree = 1.0f;
	private float sinValue = 0.5f;
	/// <summary>
	/// Phase accumulator for the HUD pulse; Boost resets it to 0.
	/// </summary>
	private float elapsedTime;
	private float alphaAppearing;
	private Texture2D appearing;
	private float alphaDisappearing = 0.5f;
	private Texture2D disappearing;


	/// <summary>
	/// Set by the iTween start and complete callbacks so OnGUI leaves the glow alphas alone while
	/// Transit fades them.
	/// </summary>
	bool transiting = false;

    // Use this for initialization
    void Start()
    {
        iconGun = Resources.Load("HUD/ammoicon") as Texture2D;
        iconGlowBlue = Resources.Load("HUD/glowblue") as Texture2D;
        iconGlowYellow = Resources.Load("HUD/glowyellow") as Texture2D;

        appearing = iconGlowBlue;
        disappearing = iconGlowBlue;

        // Seconds per damage tick: procPerSec 4 gives 0.25. A procPerSec of 0 yields an infinite
        // interval, so only the first tick ever lands.
        tickRate = 1.0f / procPerSec;
        audio.volume = 0.5f;

        enemyPositions = new List<Circle>();
        Vector3 offset = new Vector3(0, 2, 0);

        // The prefab fields are replaced by their instances, placed 2 units above the gun and
        // parented so they follow it; Boost and Unboost later switch between these instances.
        unboost = (GameObject)Instantiate(unboost, gameObject.transform.position + offset, gameObject.transform.rotation);
        boosted = (GameObject)Instantiate(boosted, gameObject.transform.position + offset, gameObject.transform.rotation);

        unboost.transform.parent = gameObject.transform;
        boosted.transform.parent = gameObject.transform;

        // Firing starts on the unboosted system, with the boosted one silenced.
        activeps = unboost.GetComponent<ParticleSystem>();
        ParticleSystem ps = boosted.GetComponent<ParticleSystem>();
        ps.enableEmission = false;

        // Must run after range holds its inspector value, since Boost and Unboost both reset range
        // from this copy.
        cachedRange = range;
    }

    void BoostUpdate()
    {
        if (!isBoostEnabled)
        {
            return;
        }

        boostTimer -= Time.deltaTime;

        // When the timer expires, Unboost reloads boostTimer from boostTimerOriginal, ready for
        // the next Boost.
        if (boostTimer < 0.0f)
        {
            Unboost();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousepos = MousePos();

        //### debug drawing ###
        Vector3 dir = MouseDir(transform.position);
        Quaternion rot90 = Quaternion.Euler(0, 90, 0);
        Quaternion rotN90 = Quaternion.Euler(0, -90, 0);
        Vector3 rightUp = transform.position + rot90 * dir * radius;
        Vector3 leftUp = transform.position + rotN90 * dir * radius;

        Quaternion rota = Quaternion.Euler(0, angle, 0);
        Quaternion rotb = Quaternion.Euler(0, -angle, 0);
        Vector3 forward = rota * dir;
		Vector3 back = rotb * dir;
        Vector3 right = transform.position + range * forward;
		Vector3 left = transform.position + range * back;

        // Distance behind the gun of an apparent source p0 whose half-angle lines pass radius
        // units to either side of the gun. For angle 90 and radius 1, tan 45° is 1, so h is 1.
        float h = radius / Mathf.Tan(angle / 2.0f * Mathf.Deg2Rad);

        Vector3 p0 = transform.position - h * dir; // apparent beam source

		Debug.DrawLine(p0, rightUp, Color.grey);
        Debug.DrawLine(p0, leftUp, Color.grey);
        Debug.DrawLine(rightUp, right, Color.red);
        Debug.DrawLine(leftUp, left, Color.red);
        Debug.DrawLine(right, left, Color.red);
        //##### debug drawing ends #####
        mousepos.y = transform.position.y;
        transform.LookAt(mousepos);

        ParticleSystem p = activeps;
        // Atan2(x, z) gives the yaw from +Z toward +X, minus 45°. Direction (1,0,0) gives π/2 −
        // π/4 = π/4, which is 45°.
        float radian = Mathf.Atan2(dir.x, dir.z) - (float)(Math.PI * 1.0 / 4.0);
        float degree = radian * Mathf.Rad2Deg;

        int curParticles = p.GetParticles(particles);
        for (int i = 0; i < curParticles; i++)
        {
            particles[i].rotation = degree;
        }

        // Particle rotation is written in degrees here, while startRotation below takes the same
        // angle in radians.
        p.SetParticles(particles, curParticles);
        p.startRotation = radian;
        // Emission is switched off every frame and turned back on only in the firing branch, so it
        // stops the frame Fire1 is released.
        p.enableEmission = false;
        activeps.enableEmission = false;

        if (this.timer > 0.0f)
        {
            timer -= Time.deltaTime;
        }

        if (this.stopTimer > 0.0f)
        {
            // While stopped, the boost countdown in the else branch is skipped too, so a stop
            // lengthens the boost.
            audio.Stop();
            this.stopTimer -= Time.deltaTime;
        }
        else
        {
            BoostUpdate();

            // stop the weapon just fired
            if (InputController.GetButton("Fire2"))
            {
                this.stopTimer = stopTime;
            }

            // Releasing Fire1 or reaching the end of the level silences the weapon, although tick
            // and stop timers keep counting down.
            if (!InputController.GetButton("Fire1") || GameManager.instance.IsGameLevelEnded())
            {
                audio.Stop();
                p.enableEmission = false;
                activeps.enableEmission = false;
            }
            else
            {
                p.enableEmission = true;
                float rand = UnityEngine.Random.value;
                // Both points lie range − 2.5 along the two edges turned by ±angle. rand in [0,1]
                // picks a spot on the segment between them, which the unit-sphere jitter then
                // spreads out.
                Vector3 fightPoint = transform.position + (range - 2.5f) * forward;
                Vector3 fightPoint2 = transform.position + (range - 2.5f) * back;
                Debug.DrawLine(fightPoint, fightPoint2, Color.red);
                Vector3 randomPos = rand * (fightPoint) + (1 - rand) * fightPoint2;
                randomPos = randomPos + UnityEngine.Random.insideUnitSphere;
                SpawnParticle(randomPos);

                for (int k = 0; k < enemyPositions.Count; k++)
                {
                    SpawnParticlesInCircle(enemyPositions[k].position_, enemyPositions[k].radii_, 1);
                }

                // Keeps the boosted system silent while not boosted; from here p refers to that
                // system.
                if (!isBoostEnabled)
                {
                    p = boosted.GetComponent<ParticleSystem>();
                    if (p == null)
                    {
                        Debug.LogError("FOUN");
                    }

                    p.enableEmission = false;
                }

                if (!audio.isPlaying)
                {
                    audio.Play();
                }

                // A tick fires only once timer reaches zero, and the timer is reloaded first, so
                // hits land at most once per tickRate while firing.
                if (this.timer <= 0.0f)
                {
                    this.timer = this.tickRate;
                    this.enemyPositions.Clear();

                    // HitEnemies stops at its first struck collider. The tag scan runs only when
                    // it struck none, and that scan can hit every qualifying object.
                    if (!HitEnemies(range, angle))
                    {
                        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
                        GameObject[] enemyBullets = GameObject.FindGameObjectsWithTag("EnemyBullet");
                        GameObject[] destructibleObject = GameObject.FindGameObjectsWithTag("Destructible Environment");
                        GameObject[] bombSwitch = GameObject.FindGameObjectsWithTag("BombSwitch");
                        GameObject[] boss = GameObject.FindGameObjectsWithTag("Boss");

                        foreach (GameObject enemy in enemies)
                        {
                            CheckCollision(enemy, p0, dir);
                        }

                        foreach (GameObject enemyBullet in enemyBullets)
                        {
                            CheckCollision(enemyBullet, p0, dir);
                        }

                        foreach (GameObject destructiblebody in destructibleObject)
                        {
                            CheckCollision(destructiblebody, p0, dir);
                        }

                        foreach (GameObject shootableSwitch in bombSwitch)
                        {
                            CheckCollision(shootableSwitch, p0, dir);
                        }

                        foreach (GameObject boss_ in boss)
                        {
                            CheckCollision(boss_, p0, dir);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Walks whole-degree steps from −angle while the step is below half the angle, each at full
    /// range, and only writes a debug log; the target is used for the layer check alone.
    /// </summary>
    private void CheckCollisionAccurateVery(GameObject enemy, Vector3 apparentP0, Vector3 dir)
    {
        if (enemy.layer == LayerMask.NameToLayer("Enemy Weapon"))
        {
            return;
        }

        float theta = angle;
        float halfAngle = theta * 0.5f;

        for (int i = 0; i < (int)halfAngle; i++)
        {
            Quaternion rotB = Quaternion.Euler(0, -angle + i, 0);
            Vector3 dirB = rotB * dir;

            Vector3 loc = transform.position + range * dirB;
            Vector3 toLoc = loc - transform.position;

            if (-angle + i <= halfAngle && toLoc.magnitude <= range)
            {
                Debug.Log("within range and angle");
            }
        }
    }

    /// <summary>
    /// Tests the target against a cone of half the angle from apparentP0, then checks that it is in
    /// front and within range. It then casts one ray per whole degree of the half angle, and each
    /// ray that strikes any collider sends Hit and BreakIt to this object alone and records a
    /// circle at the struck point.
    /// </summary>
    private void CheckCollisionAccurate(GameObject enemy, Vector3 apparentP0, Vector3 dir)
    {
        if (enemy.layer == LayerMask.NameToLayer("Enemy Weapon"))
        {
            return;
        }

        // << less accurate version >>
        Vector3 dirTowardEnemy = enemy.transform.position - apparentP0;
        dirTowardEnemy.y = 0;

        float dTheta = Vector3.Angle(dir, dirTowardEnemy);

        float theta = angle;
        float halfAngle = theta * 0.5f;

        if (dTheta <= angle / 2)
        {
            Vector3 dirTo = enemy.transform.position - transform.position;
            dirTo.y = 0;
            float dotProduct = Vector3.Dot(dirTo, dir);

            if (dotProduct >= 0 && dirTo.magnitude <= range)
            {
                for (int i = 0; i < (int)halfAngle; i++)
                {
                    print(i);
                    Quaternion rotB = Quaternion.Euler(0, -angle + i, 0);
                    Vector3 dirB = rotB * dir;

                    Vector3 loc = transform.position + range * dirB;
                    RaycastHit hitInfo;
                    Ray r = new Ray(transform.position, loc);

                    if (Physics.Raycast(r, out hitInfo, range))
                    {
                        // << draw line for each start and end >>
                        Debug.DrawLine(r.origin, hitInfo.point);
                        print("There is something in front of the object!");
                        enemy.SendMessage("Hit", damage * multiplier, SendMessageOptions.DontRequireReceiver);
                        enemy.SendMessage("BreakIt", SendMessageOptions.DontRequireReceiver);
                        // Circle radius is a third of the bounds diagonal: a 1×1×1 box has
                        // diagonal √3 ≈ 1.73, giving about 0.58.
                        float size = enemy.collider.bounds.size.magnitude / 3.0f;
                        enemyPositions.Add(new Circle(hitInfo.point, size));
                    }
                }
            }
        }
    }

    /// <summary>
    /// A target qualifies when its flattened direction from p0 is within angle of the aim, it lies
    /// within range of the gun on the XZ plane, and it is not behind the gun. SendMessageUpwards
    /// lets a parent object receive Hit and BreakIt.
    /// </summary>
    private void CheckCollision(GameObject enemy, Vector3 apparentP0, Vector3 dir)
    {
        if (enemy.layer == LayerMask.NameToLayer("Enemy Weapon"))
        {
            return;
        }

        Vector3 dirTowardEnemy = enemy.transform.position - apparentP0;
        dirTowardEnemy.y = 0;
        float dTheta = Vector3.Angle(dir, dirTowardEnemy);

        Vector3 dirTo = enemy.transform.position - transform.position;
        dirTo.y = 0;
        float dotProduct = Vector3.Dot(dirTo, dir);

        if (dTheta <= angle && dirTo.magnitude <= range && dotProduct >= 0)
        {
            enemy.SendMessageUpwards("Hit", damage * multiplier, SendMessageOptions.DontRequireReceiver);
            enemy.SendMessageUpwards("BreakIt", SendMessageOptions.DontRequireReceiver);
            float size = enemy.collider.bounds.size.magnitude / 3.0f;
            enemyPositions.Add(new Circle(enemy.transform.position, size));
        }
    }

    /// <summary>
    /// Determines if hit enemies.
    /// </summary>
    /// <returns><c>true</c>, if hit enemies was done, <c>false</c> otherwise.</returns>
    /// <param name="range">Range.</param>
    /// <param name="angle">Angle.</param>
    private bool HitEnemies(float range, float angle)
    {
        Vector3 origin = this.transform.position;
        Vector3 dir = MouseDir(transform.position);
        // Candidates are gathered by sphere overlap, so the cone test below only has to reject by
        // angle.
        Collider[] hitColliders = Physics.OverlapSphere(origin, range);

        foreach (Collider hitCollider in hitColliders)
        {
            // Unity's boolean conversion skips colliders that have already been destroyed.
            if (hitCollider)
            {
                if (hitCollider.gameObject.layer == LayerMask.NameToLayer("Enemy Weapon"))
                {
                    continue;
                }

                if (hitCollider.renderer)
                {
                    var center = hitCollider.renderer.bounds.center;
                    var radius = hitCollider.renderer.bounds.extents.magnitude;
                }

                if (hitCollider.gameObject.CompareTag("Enemy") ||
                    hitCollider.gameObject.CompareTag("EnemyBullet") ||
                    hitCollider.gameObject.CompareTag("Destructible Environment") ||
                    hitCollider.gameObject.CompareTag("BombSwitch") ||
                    hitCollider.gameObject.CompareTag("Boss"))
                {
                    // The eight corners of the collider's world-space box. The target counts as
                    // struck if any corner is within angle of the aim, measured in 3D from the gun
                    // position rather than from p0.
                    Bounds bounds = hitCollider.bounds;
                    Vector3[] points = new Vector3[8];
                    points[0] = bounds.min;
                    points[1] = bounds.max;
                    points[2] = (bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, bounds.extents.z));
                    points[3] = (bounds.center + new Vector3(-bounds.extents.x, -bounds.extents.y, bounds.extents.z));
                    points[4] = (bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, bounds.extents.z));
                    points[5] = (bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, -bounds.extents.z));
                    points[6] = (bounds.center + new Vector3(bounds.extents.x, bounds.extents.y, -bounds.extents.z));
                    points[7] = (bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, -bounds.extents.z));

                    for (int i = 0; i < 8; i++)
                    {
                        Vector3 tovector = points[i] - origin;
                        if (Vector3.Angle(tovector, dir) <= angle)
                        {
                            hitCollider.gameObject.SendMessageUpwards("Hit", damage * multiplier, SendMessageOptions.DontRequireReceiver);
                            hitCollider.gameObject.SendMessageUpwards("BreakIt", SendMessageOptions.DontRequireReceiver);
                            float size = hitCollider.gameObject.collider.bounds.size.magnitude / 3.0f;
                            enemyPositions.Add(new Circle(hitCollider.gameObject.transform.position, size));
                            // Returning on the first struck corner means at most one target per
                            // call, and no second Hit for the same collider.
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    private void SpawnParticlesInCircle(Vector3 position, float radii, int quantity)
    {
        for (int i = 0; i < quantity; i++)
        {
            // Each pass adds its offset to the already shifted position, so with quantity above 1
            // the spawns drift rather than all centering on the original point.
            Vector2 v = UnityEngine.Random.insideUnitCircle * radii;
            position.x += v.x;
            position.z += v.y;
            SpawnParticle(position);
        }
    }

    private void SpawnParticle(Vector3 position)
    {
        GameObject impactInstance;

        // Boosted shots spawn the explosion prefab, others the impact prefab; both shrink to 0.1
        // scale and are destroyed after 0.1 s.
        if (isBoostEnabled)
        {
            impactInstance = (GameObject)Instantiate(explosion, position, Quaternion.Euler(0, 0, 0));
        }
        else
        {
            impactInstance = (GameObject)Instantiate(impact, position, Quaternion.Euler(0, 0, 0));
        }

        ParticleSystem p = activeps;

        impactInstance.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

        Destroy(impactInstance, 0.1f);

    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps a disabled gun from reacting to
        // boost broadcasts.
        Messenger<float, float>.AddListener("instantgun boost", Boost);
        Messenger.AddListener("unboost all", Unboost);
    }

    private void OnDisable()
    {
        Messenger<float, float>.RemoveListener("instantgun boost", Boost);
        Messenger.RemoveListener("unboost all", Unboost);
    }

    private void Boost(float multiply, float boostDuration)
    {
        // Glow fades from blue to yellow; the fade-out starts from the current sinValue.
        Transit(iconGlowBlue, iconGlowYellow);

        boostTimerOriginal = boostDuration;
		elapsedTime = 0;
        isBoostEnabled = true;
        boostTimer = boostDuration;
        multiplier = multiply;

        // Scaled from the range cached at Start, so a second Boost while already boosted does not
        // scale it again, and Unboost restores the unboosted range.
        range = cachedRange;
        range *= multiplier;

        // Firing now drives the boosted system; both systems are silenced until Update re-enables
        // the active one.
        activeps = boosted.GetComponent<ParticleSystem>();
        if (activeps == null)
        {
            Debug.LogError("FOUN");
        }

        activeps.enableEmission = false;

        ParticleSystem ps = unboost.GetComponent<ParticleSystem>();

        if (ps == null)
        {
            Debug.LogError("FOUN");
        }

        ps.enableEmission = false;
    }

	private void SetSinValue(float sin) {
		this.sinValue = sin;
	}


    private void Unboost()
    {
		Debug.Log("unboost! sinvalue=" + sinValue);
        // The glow swaps back only if boost was on, but the reset below always runs, so an
        // "unboost all" on an unboosted gun only restores the defaults.
        if(isBoostEnabled)
		{
			Transit(iconGlowYellow, iconGlowBlue);
		}

        boostTimer = boostTimerOriginal;

        activeps = unboost.GetComponent<ParticleSystem>();
        ParticleSystem ps = boosted.GetComponent<ParticleSystem>();
        ps.enableEmission = false;
        activeps.enableEmission = false;

        range = cachedRange;
        multiplier = 1.0f;
        isBoostEnabled = false;
    }

	void OnGUI() {
		// The HUD is hidden while paused, before the level starts, and after the level has ended
		// with a status other than LEVELNA.
		if (GameManager.instance.isGamePaused ||
		    (GameManager.instance.IsGameLevelEnded() &&
		 	 GameManager.instance.GetGameLevelStatus() != GameManager.GAMELEVELSTATUS.LEVELNA) ||
		    !GameManager.instance.IsLevelStarted())
		{
			return;
		}

		if (Event.current.type == EventType.Repaint) {

			Color c = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			if(isBoostEnabled && !transiting) {
				float duration = (360.0f / boostTimerOriginal) * boostTimer;

				float speed = 360f / (duration);
				degree = Mathf.Repeat(degree + Time.deltaTime * speed, 180f);
				float inRadian = degree * Mathf.Deg2Rad;
				sinValue = Mathf.Sin(inRadian);

				// t is the fraction of boost remaining, clamped at 0.15. elapsedTime advances at
				// 0.3/t per second, and the pulse below swings alpha between 0.25 and 0.75 with
				// period 2 in elapsedTime. That gives about 6.7 s at full time, shortening to 1 s
				// near the end.
				float t = boostTimer / boostTimerOriginal; // 1 to 0;
				if(t < 0.15f) {
					t = 0.15f;
				}
				elapsedTime += Time.deltaTime * (1.0f / t) * 0.3f;
				sinValue = 0.25f * Mathf.Sin(elapsedTime * Mathf.PI) + 0.5f;

				c.a = sinValue;

				alphaAppearing = sinValue;
			}
			// Lays out against a 1024×768 virtual screen scaled to the real one; the textures sit
			// at x 180 with their bottom edge at 768.
			GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(0, 0));


			c.a = alphaDisappearing;
			Graphics.DrawTexture(new Rect(180, 768-disappearing.height, disappearing.width, disappearing.height), disappearing, new Rect(0,0,1,1), 0, 0, 0, 0, c);

			c.a = alphaAppearing;
			Graphics.DrawTexture(new Rect(180, 768-appearing.height, appearing.width, appearing.height), appearing, new Rect(0,0,1,1), 0, 0, 0, 0, c);
			// Drawn last and with no tint, so the gun icon sits fully opaque over both glows.
			Graphics.DrawTexture(new Rect(180+15, 768-iconGun.height, iconGun.width, iconGun.height), iconGun, new Rect(0,0,1,1), 0, 0, 0, 0);
		}
	}

	/// <summary>
	/// Stopping the "gunglow" tweens first keeps a new transition from fighting one still running.
	/// The outgoing glow fades to 0 and the incoming one to 0.5 over 0.25 s; iTween calls the
	/// setter methods by name, so those names must match the strings here.
	/// </summary>
	private void Transit(Texture2D fromTexture, Texture2D toTexture) {
		iTween.StopByName(gameObject, "gunglow");
		this.disappearing = fromTexture;
		this.appearing = toTexture;
		iTween.ValueTo(gameObject, iTween.Hash( "delay", 0, "from", sinValue, "to", 0f, "onUpdate", "SetAlphaDisappear", "time", 0.25f, "easeType", iTween.EaseType.linear, "name", "gunglow", "onstart", "StartTransition", "oncomplete", "WhenTransitDoneReset" ));
		iTween.ValueTo(gameObject, iTween.Hash( "delay", 0, "from", 0f, "to", 0.5f, "onUpdate", "SetAlphaAppear", "time", 0.25f, "easeType", iTween.EaseType.linear, "name", "gunglow"));
	}

	private void StartTransition() {
		this.transiting = true;
	}

	private void WhenTransitDoneReset() {
		this.transiting = false;
	}

	private void SetAlphaAppear(float t) {
		this.alphaAppearing = t;
	}

	private void SetAlphaDisappear(float t) {
		this.alphaDisappearing = t;
	}


}
