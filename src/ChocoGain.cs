/*
 * Builds three marker children above this object, recolors them to show how many chocolates a
 * stage earned, and fades them together. Every physics step it turns the object so its forward
 * axis points from the world origin toward its own XZ position.
 */
using UnityEngine;

/// <summary>
/// Choco Gain
/// 판 윗쪽 랜드마크
/// </summary>
public class ChocoGain : MonoBehaviour
{
    public GameObject pfChocoGainParts;
    public GameObject[] chocoGainParts;

    void Awake()
    {
        // Make three choco gain
        chocoGainParts = new GameObject[3];

        for (int i = 0; i < 3; i++)
        {
            chocoGainParts[i] = Instantiate(pfChocoGainParts, Vector3.zero, Quaternion.identity);
            chocoGainParts[i].transform.parent = transform;
            // Markers sit 0.23 apart at local x = -0.23, 0 and 0.23, one unit above the parent.
            chocoGainParts[i].transform.localPosition = new Vector3(-0.23f + 0.23f * i, 1.0f, 0.0f);
            chocoGainParts[i].transform.localScale = new Vector3(0.17f, 0.17f, 0.17f);
        }
    }
    
    void Start()
    {

    }

    void FixedUpdate()
    {
        Vector2 transPos = new Vector2(transform.position.x, transform.position.z);
        // Vector2.Angle is unsigned, so the side is restored from x below; a position of (-1, 0,
        // 1) gives 45, then -45.
        float angle = Vector2.Angle(Vector2.up, transPos);

        Quaternion rotate = new Quaternion();
        // 반대쪽 방향 계산 처리
        if (transform.position.x < 0) angle = -angle;
        rotate.eulerAngles = new Vector3(0.0f, angle, 0.0f);

        transform.rotation = rotate;
    }

    public void SetChocoAlpha(float alpha)
    {
        Material mat;
        Color newColor;

        mat = chocoGainParts[0].GetComponent<Renderer>().material;
        newColor = mat.color;
        newColor.a = alpha;
        mat.color = newColor;    

        mat = chocoGainParts[1].GetComponent<Renderer>().material;
        newColor = mat.color;
        newColor.a = alpha;
        mat.color = newColor;

        mat = chocoGainParts[2].GetComponent<Renderer>().material;
        newColor = mat.color;
        newColor.a = alpha;
        mat.color = newColor;
    }

    public void UpdateChocoGain(int gain)
    {
        Material mat1 = chocoGainParts[0].GetComponent<Renderer>().material;
        Material mat2 = chocoGainParts[1].GetComponent<Renderer>().material;
        Material mat3 = chocoGainParts[2].GetComponent<Renderer>().material;

        Color brown = new Color(0.3764706f, 0.1764706f, 0.1137255f);

        // Only the first marker's alpha is read and applied to all three, so a fade set by
        // SetChocoAlpha survives the recolor.
        float prevAlpha = mat1.color.a;
        Color white = Color.white;
        white.a = prevAlpha;
        
        mat1.color = white;
        mat2.color = white;
        mat3.color = white;

        brown.a = prevAlpha;
        
        // Markers fill from the left: a gain of 2 makes the first two brown and leaves the third
        // white, and a gain of 0 or less leaves all three white.
        if (gain >= 1) mat1.color = brown;
        if (gain >= 2) mat2.color = brown;
        if (gain >= 3) mat3.color = brown;
    }
}
