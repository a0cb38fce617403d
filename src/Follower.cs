using UnityEngine;

/// <summary>
/// Tutorial hint (the hand) that stays on a card slot of the battle hand, and follows the card
/// while the player drags it out.
/// </summary>
public class Follower : MonoBehaviour
{
    private Transform _slot;
    private Transform _cardToMove;
    private Transform _canvasCard;

    /// <summary>
    /// slot: the card slot to point at; cardToMove: the card that is shown under the finger while
    /// dragging; canvasCard: the card zone both live in (world positions are used, so they match).
    /// </summary>
    public void Init(Transform slot, Transform cardToMove, Transform canvasCard)
    {
        _slot = slot;
        _cardToMove = cardToMove;
        _canvasCard = canvasCard;
        Follow();
    }

    private void LateUpdate()
    {
        Follow();
    }

    private void Follow()
    {
        if (_slot == null)
            return;
        Transform target = _cardToMove != null && _cardToMove.gameObject.activeInHierarchy ? _cardToMove : _slot;
        transform.position = target.position;
    }
}
