/*
 * Scales the first child horizontally to the fraction Health/MaxHealth of Width. Below zero the
 * bar is empty and above one it is full. Otherwise this object is shifted so the shrinking bar
 * stays anchored.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour
{
    public float Health;
    public float MaxHealth;
    public float Width = 1f;
    public float Height = 0.3f;

    float Health01 => Health / MaxHealth;
    GameObject _bar;

    Vector2 position;

    void Awake()
    {
        _bar = transform.GetChild(0).gameObject;
        // The child's starting world position is kept as the base that Update offsets this object
        // from.
        position = _bar.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (Health01 < 0)
        {
            _bar.transform.localScale = Vector2.zero;
        }
        else if (Health01 > 1)
        {
            _bar.transform.localScale = new Vector2(Width, Height);
        }
        else
        {
            // For example, Health 5, MaxHealth 10 and Width 1 give an x scale of 0.5, the child at
            // -0.5 locally, and this object 0.25 right of the stored position.
            _bar.transform.localScale = new Vector2(Health01 * Width, Height);
            _bar.transform.localPosition = new Vector2(-Width / 2f, 0);
            transform.position = position + new Vector2(Health01 * Width / 2f, 0);
        }
    }
}
