/*
 * Drives one clickable level circle: its number label, its color and whether it is open. A circle
 * starts closed and gray; Open switches it to the color it was given in the inspector. Clicks
 * reach the parent object only while the circle is open.
 */
using UnityEngine;

public class LevelSelectCircle : MonoBehaviour {

    public int levelIndex;
    public MementoConstants.MEMENTO_COLORS mColor = MementoConstants.MEMENTO_COLORS.RED;
    public MementoConstants.MEMENTO_COLORS originalColor = MementoConstants.MEMENTO_COLORS.RED;

    private Renderer mRenderer;
    private TextMesh mTextMesh;
    private bool isOpen = false;

    void Awake() {
        mRenderer  = transform.Find("BackCircle").GetComponent<Renderer>();
        mTextMesh = transform.Find("Text2").GetComponent<TextMesh>();
        // mColor is overwritten by every SetMementoColor call, so the inspector color is saved
        // here for UpdateOpenStatus to restore.
        originalColor = mColor;
    }

    void Start() {
        // An index of zero or below clears both text meshes instead of showing a number.
        if (levelIndex > 0) {
            SetText(levelIndex.ToString());
        } else {
            ClearAllText();
        }
        // isOpen is still false here unless Open was called earlier, so the circle is painted
        // gray.
        UpdateOpenStatus();
    }

    public void SetMementoColor(MementoConstants.MEMENTO_COLORS _mcolor) {
        mColor = _mcolor;
        Color _color = MementoConstants.GetMementoColor(_mcolor);
        // Reading Renderer.material gives this renderer its own material instance, so other
        // circles keep their colors.
        mRenderer.material.SetColor("_Color", _color);
    }

    public void Open() {
        isOpen  = true;
        UpdateOpenStatus();
    }

    public void UpdateOpenStatus() {
        if (isOpen) {
            SetMementoColor(originalColor);
        } else {
            SetMementoColor(MementoConstants.MEMENTO_COLORS.GRAY4CLOSE);
        }
    }

    public void SetText(string _text) {
        mTextMesh.text = _text;
    }

    public void ClearAllText() {
        SetText(string.Empty);
        TextMesh _subText = transform.Find("Text1").GetComponent<TextMesh>();
        _subText.text   = string.Empty;
    }

    public void SetLevelIndex(int index) {
        levelIndex = index;
    }

    public int getLevelIndex() {
        return levelIndex;
    }

    public void SetMaterial(Material _material) {
        mRenderer.material  = _material;
    }

    public void SetTexture(Texture _image) {
        mRenderer.material.mainTexture  = _image;
    }

    /// <summary>
    /// The parent receives this component through SendMessage and can read its level index from it.
    /// </summary>
    public void OnMouseDown() {
        if (isOpen) {
            transform.parent.gameObject.SendMessage("OnChildCircleMouseDown", this);
        }
    }
}
