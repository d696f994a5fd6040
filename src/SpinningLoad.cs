using UnityEngine;

/// <summary>
/// The loading spinner: a coloured text turning about z while shown.
/// </summary>
public class SpinningLoad : MonoBehaviour
{
    public void Init(string text, int colorIndex)
    {
        TextMesh mesh = GetComponent<TextMesh>();
        mesh.text = text;
        mesh.color = ConstantManager.COLORS[colorIndex];
    }

    public void Update()
    {
        transform.rotation = Quaternion.Euler(0, 0, Time.time * 360f);
    }
}
