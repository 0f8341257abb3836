/*
 * Debug helper: an on-screen Test button finds a character's quad in a UI Text and moves
 * gameObjectShow to that quad's centre in world space.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTest : MonoBehaviour
{
    public Text textComp;
    private RectTransform rectTransformText;
    public int iCharIndex;

    public GameObject gameObjectShow;
    public Canvas canvas;

    private TextGenerator textGenerator;

    private void Awake()
    {
        rectTransformText = textComp.GetComponent<RectTransform>();
    }

    private void printPos()
    {
        var text = textComp.text;
        if (iCharIndex >= text.Length)
        {
            return;
        }
        textGenerator = new TextGenerator(text.Length);

        Vector2 extents = rectTransformText.rect.size;

        // Lays the text out with the Text component's own settings and rect size, so the vertices
        // match what is drawn.
        textGenerator.Populate(text, textComp.GetGenerationSettings(extents));

        var newLine = text.Substring(0, iCharIndex).Split('\n').Length - 1;
        // Four vertices per quad, counted from 1. iCharIndex 1 with no newline before it gives 0,
        // the first quad, and iCharIndex 5 with one newline before it gives 20, vertices 20 to 23;
        // iCharIndex 0 gives -4 and is skipped.
        var index = iCharIndex * 4 + newLine * 4 - 4;
        if (index >= 0 && index < textGenerator.vertexCount)
        {
            Vector3 center = (
                textGenerator.verts[index].position +
                textGenerator.verts[index + 1].position +
                textGenerator.verts[index + 2].position +
                textGenerator.verts[index + 3].position) / 4f;

            printWorldPos(center);
        }
    }

    //世界座標可以
    private void printWorldPos(Vector3 testPoint)
    {
        // The centre is converted from the Text's local space to world space, and each call also
        // creates a new empty "point" object there.
        var point = textComp.transform.TransformPoint(testPoint);
        GameObject goTest = new GameObject("point");
        goTest.transform.position = point;
        gameObjectShow.transform.position = point;
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(10, 10, 100, 80), "Test"))
        {
            printPos();
        }
    }
}
