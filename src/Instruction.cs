/*
 * Sets and clears the instruction text on the left and right sides through a static inst, which
 * Awake assigns. Each side is handled on its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class Instruction : MonoBehaviour
{
    public static Instruction inst;

    public Text leftInstruction;
    public Text rightInstruction;

    private void Awake()
    {
        inst = this;
    }
    public void setLeftInstruction(string instr)
    {
        leftInstruction.text = instr;
    }
    public void clearLeftInstruction()
    {
        // Clearing sets empty text rather than hiding the Text object.
        leftInstruction.text = string.Empty;
    }
    public void setRightInstruction(string instr)
    {
        rightInstruction.text = instr;
    }
    public void clearRightInstruction()
    {
        rightInstruction.text = string.Empty;
    }
}
