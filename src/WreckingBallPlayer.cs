/*
 * Rampage player with turn limits widened to ±75 and a ground check that only keeps the boundary.
 * Running out of energy wrecks it straight away. The wreck removes the main rigidbody and every
 * joint, makes all child colliders solid and sends the child rigidbodies flying with an explosion
 * impulse.
 */
using UnityEngine;

public class WreckingBallPlayer : PlayerRampage
{
    protected override void Awake()
    {
        base.Awake();
        minTurnAngle = -75;
        maxTurnAngle = 75;
    }

    protected override void CheckGround()
    {
        CheckBoundary();
    }

    protected override void EnergyDepleted()
    {
        WreckPlayer();
    }

    protected override void WreckPlayer()
    {
        isOutOfEnergy = true;
        isWrecked = true;

        Destroy(myRigidbody);

        FixedJoint[] joints = GetComponentsInChildren<FixedJoint>();
        for (int i = 0; i < joints.Length; i++)
        {
            Destroy(joints[i]);
        }

        CharacterJoint[] characterJoints = GetComponentsInChildren<CharacterJoint>();
        for (int i = 0; i < characterJoints.Length; i++)
        {
            Destroy(characterJoints[i]);
        }

        // Turning triggers into solid colliders lets the loose pieces hit the ground and each
        // other.
        Collider[] colliders = GetComponentsInChildren<Collider>();
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].isTrigger = false;
        }

        Rigidbody[] RigidBodies = GetComponentsInChildren<Rigidbody>();

        for (int i = 0; i < RigidBodies.Length; i++)
        {
            RigidBodies[i].isKinematic = false;

            // An impulse of 8 from 2 units behind the player, with radius 5 and an upward modifier
            // of 2; bodies further away get less.
            RigidBodies[i].AddExplosionForce(8, transform.position - transform.forward * 2, 5, 2, ForceMode.Impulse);
        }
    }
}
