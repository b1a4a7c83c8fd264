using UnityEngine;

/// <summary>
/// The parts of a flashcard, set in the card prefab; CardManager colours and labels them.
/// </summary>
public class Card : MonoBehaviour
{
    public SpriteRenderer background, icon, shadow, backSprite;
    public TextMesh text;
}
