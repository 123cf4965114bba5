/*
 * Swaps this renderer's material between an invincibility look and the original as game events
 * arrive. The start transition, a finished delivery and a jump switch the look on; the start of
 * play and the energy bar's OffInvincible switch it back.
 */
using UnityEngine;

public class PlayerInvincibleEffect : MonoBehaviour
{
    [SerializeField]
    private Material InvincibleMaterial;

    private Renderer myRenderer;
    private Material myMaterial;

    void OnEnable()
    {
        StartGame.OnTransitionIn += EnableInvincibleMaterial;
        Player.OnStartGame += DisableInvincibleMaterial;
        Player.OnFinishedDelivery += EnableInvincibleMaterial;
        EnergyBar.OffInvincible += DisableInvincibleMaterial;

        SlickSkater.OnJump += EnableInvincibleMaterial;
    }

    void OnDisable()
    {
        StartGame.OnTransitionIn -= EnableInvincibleMaterial;
        Player.OnStartGame -= DisableInvincibleMaterial;
        Player.OnFinishedDelivery -= EnableInvincibleMaterial;
        EnergyBar.OffInvincible -= DisableInvincibleMaterial;

        SlickSkater.OnJump -= EnableInvincibleMaterial;
    }

    void Awake()
    {
        myRenderer = GetComponent<Renderer>();
        // Stored before any swap so the original material can be restored.
        myMaterial = myRenderer.material;
    }

    void EnableInvincibleMaterial()
    {
        myRenderer.material = InvincibleMaterial;
    }

    void DisableInvincibleMaterial()
    {
        myRenderer.material = myMaterial;
    }
}
