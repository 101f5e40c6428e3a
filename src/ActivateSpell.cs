/*
 * Subscribes to PlayerMagic's camera event at Start, so the virtual camera stays disabled except
 * while a spell is being cast.
 */
using UnityEngine;
using Cinemachine;

public class ActivateSpell : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera;
    [SerializeField] private PlayerMagic magic;
    private void Start()
    {
        magic.CameraActivation += Shake;
        virtualCamera.enabled = false;
       
    }

    public void Shake(bool isSpellCasting)
    {
        virtualCamera.enabled = isSpellCasting;
    }

}
