/*
 * Runs the rampage character's crash, rampage and rubble cycle. RubbleDelivered turns crash on if
 * needed, then toggles rampage once per crash reset; entering rampage plays a sound, sets the
 * animator flag and spawns an effect picked by the particle-detail preference. SetHasCrash(false)
 * starts Flash, which puts the flash material on every renderer for flashTimeInInvulnerability
 * seconds and saves the originals in myMaterials; SetHasCrash(true) stops that coroutine and puts
 * them back. CheckDistance adds up travel scaled by animator speed and raises OnCrashed once it
 * passes distanceTillRuble.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Runtime.CompilerServices;

public partial class PlayerRampage : Player
{
    [SerializeField]
    protected AudioClip rubbleAudioClip;

    [SerializeField]
    protected AudioClip rubbleExtraAudioClip;

    [SerializeField]
    protected AudioClip SpecialAttack;

    [SerializeField]
    protected AudioClip OnRampageCrash;

    [SerializeField]
    Rigidbody myRigidbodySpecialEffect;

    [SerializeField]
    GameObject rebarEffect;

    [SerializeField]
    GameObject smokeEffect;

    float distance;
    /// <summary>
    /// Measured in deltaTime times animator speed, so at speed 1 this is 150 seconds of travel.
    /// </summary>
    float distanceTillRuble = 150;

    bool isRuble = false;
    /// <summary>
    /// Lets only the first RubbleDelivered after SetHasCrash(true) toggle rampage; later deliveries
    /// only reset distance.
    /// </summary>
    protected bool isHitRuble = false;

    protected Renderer[] myRenderers;
    /// <summary>
    /// Originals saved by Flash, index-matched to myRenderers; null until the first flash runs.
    /// </summary>
    Material[] myMaterials;
    bool isFlashing = false;
    protected bool isRampage = false;

    [SerializeField]
    Material CrashFlash;
    /// <summary>
    /// Kept so that gaining crash can stop a flash before it ends.
    /// </summary>
    Coroutine flashRoutine;

    protected override void SetHasCrash(bool value)
    {
        base.SetHasCrash(value);

        // On gaining crash, the materials saved by an earlier Flash (if any) are put back and
        // rampage state is reset.
        if (value)
        {
            // A stopped coroutine never reaches its own restore step or its isFlashing reset, so
            // both are done here instead.
            if (flashRoutine != null)
                StopCoroutine(flashRoutine);
            // The null test skips the restore when no flash has ever run, because there are then
            // no saved materials.
            for (int i = 0; myMaterials != null && i < myRenderers.Length; i++)
            {
                myRenderers[i].material = myMaterials[i];
            }

            isFlashing = false;
            isHitRuble = false;
            isRampage = false;
        }
        else
        {
            // Starting a second Flash mid-flash would save the flash material as the original and
            // leave the renderers stuck on it.
            if (isFlashing == false)
            {
                flashRoutine = StartCoroutine(Flash());
            }
            myAnimator.SetBool("Rampage", false);
        }
    }

    protected override void RubbleDelivered ()
    {
        if(!hasCrash)
            SetHasCrash(true);

        // When hasCrash was false, the SetHasCrash(true) call above has just cleared isHitRuble
        // and isRampage, so this toggle turns rampage on.
        if (!isHitRuble)
        {
            isHitRuble = true;

            isRampage = !isRampage;

            if (isRampage)
            {
                AudioManager.Instance.PlayAudioClip(SpecialAttack, 1, 1);

                myAnimator.SetBool("Rampage", true);
                

                // Detail 0 spawns a physics effect pushed forward, 1 the rebar effect and 2 the
                // smoke effect; any other value spawns nothing.
                if (P31Prefs.GetInt("PlayerPreferencesParticleDetail") == 0)
                {
                    Rigidbody effect = Instantiate(myRigidbodySpecialEffect, transform.position, transform.rotation);
                    effect.AddRelativeForce(Vector3.forward * 400);
                }
                else if (P31Prefs.GetInt("PlayerPreferencesParticleDetail") == 1)
                {
                    Instantiate(rebarEffect, transform.position, transform.rotation);
                }
                else if (P31Prefs.GetInt("PlayerPreferencesParticleDetail") == 2)
                {
                    Instantiate(smokeEffect, transform.position, transform.rotation);
                }
            }
            else
            {
                AudioManager.Instance.PlayAudioClip(OnRampageCrash, 1, 0.6f);

                myAnimator.SetBool("Rampage", false);
            }
            
        }

        // Reset on every delivery, toggling or not, so CheckDistance counts from the latest
        // rubble.
        distance = 0;
    }

    IEnumerator Flash()
    {
        isFlashing = true;

        // A fresh array each flash, sized to the renderers as they are now.
        myMaterials = new Material[myRenderers.Length];
        for (int i = 0; i < myRenderers.Length; i++)
        {
            myMaterials[i] = myRenderers[i].material;
            myRenderers[i].material = CrashFlash;
        }


        yield return new WaitForSeconds(flashTimeInInvulnerability);

        for (int i = 0; i < myRenderers.Length; i++)
        {
            myRenderers[i].material = myMaterials[i];
        }

        isFlashing = false;
    }

    protected virtual void CheckDistance ()
    {
        if (isRuble && !isOutOfEnergy)
        {
            // For example, at animator speed 2 and 60 frames per second this adds about 0.033 per
            // frame and passes 150 after about 75 seconds.
            distance += Time.deltaTime * myAnimator.speed;

            if (distance > distanceTillRuble)
            {
                if (OnCrashed != null)
                {
                    OnCrashed();
                }
                Animation crashAnimation = myAnimator.GetComponent<Animation>();
                crashAnimation.Stop();
                // Clearing the flag stops further counting, so OnCrashed fires once per rubble
                // run.
                isRuble = false;
            }
        }
    }

    public delegate void DefaultActionRampage();
    public static event DefaultActionRampage OnCrashed;

    private static DefaultActionRampage onStand;
    /// <summary>
    /// The add and remove accessors are synchronized and wrap the private onStand delegate.
    /// </summary>
    public static event DefaultActionRampage OnStand
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            onStand += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            onStand -= value;
        }
    }
}
