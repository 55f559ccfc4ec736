// A stand-in for TextMesh Pro: setting the text writes the object's name and the text on the console.
namespace TMPro;

public class TMP_Text : UnityEngine.Component
{
    string shown;

    public string text
    {
        get => shown;
        set => System.Console.WriteLine($"{gameObject.name}: {shown = value}");
    }
}
