// The menus' scenes and the Main Menu's parents' area and hidden reset.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The first screen: asks its question, or goes to "Set Name" when a name is stored.</summary>
    static void YesNo()
    {
        Common();
        AudioSource question = Sound(Obj("Question"));
        question.gameObject.AddComponent<YesNoController>().audio = question;
        SceneButton("Yes", "Set Name", -3, -2);
        SceneButton("No", "Main Menu", 3, -2);
    }

    static void SetName()
    {
        Common();
        Text("Prompt", "What is your name?", 0, 2);
        Collider(Text("Name Field", "", 0, 0).gameObject.AddComponent<GUIController>(), 4);
    }

    /// <summary>On the Main Menu: the parents' button in the bar, its sum question waiting above the
    /// screen (y 20) until its animator shows it, and the hidden reset at the top.</summary>
    static void MainMenuParts()
    {
        ParentButton parent = Button<ParentButton>("Parents Button", 3, 0, Find("Bar Buttons").transform);
        parent.popup = Add<Animator>("Parent Popup", 0, 20);
        parent.question = Text("Parent Question", "", 0, 2, parent.popup.transform);
        parent.options = new TextMesh[3];
        for (int i = 0; i < 3; i++)
        {
            parent.options[i] = Text("Parent Option " + i, "", -3 + 3 * i, 0, parent.popup.transform);
            ParentAnswer answer = Collider(parent.options[i].gameObject.AddComponent<ParentAnswer>()).GetComponent<ParentAnswer>();
            answer.question = parent;
            answer.answer = i;
        }
        Button<HiddenReset>("Hidden Reset", 0, 4);
    }
}
