/*
 * Evaluates one binary integer operation on two operands, each a literal integer or a named game
 * variable, and stores the truncated result in a named variable. parse only splits the
 * ';'-separated string into four text fields. Variables are resolved in execute, so each run reads
 * their current values. An operand that is neither an integer nor a known variable counts as 0.
 */
using settlers_ai.functions;
using settlers_ai.services;

using System;


namespace settlers_ai.s3.mapScriptModel.Actions
{
  public class SetVariableMathAction : ScriptActionBase
  {
    private string variableOrAmount1 = "";
    private string variableOrAmount2 = "";
    private string strOp = "";
    private string resultTo = "";
    
    public override string isAction()
    {
      return ScriptAction.listOfActions[ScriptAction.SET_VARIABLE_MATH];
    }

    public override bool parse(string parameterString)
    {
      try
      {
        // The expected order is operand1;operand2;operator;target, and fewer than four parts
        // throws, which makes parse return false.
        string[] parameters = parameterString.Split(';'); 

        this.variableOrAmount1 = parameters[0];
        this.variableOrAmount2 = parameters[1];
        this.strOp = parameters[2];
        this.resultTo = parameters[3];

        GameData.Instance.logger.Log(-1, ScriptService.className, "parsed math with: " + this.variableOrAmount1 + " " + this.strOp + " " + this.variableOrAmount2 + " => " + this.resultTo);
      }
      catch (Exception exc)
      {
        GameData.Instance.logger.Log(-1, ScriptService.className, " parsing failed in: " + isAction() + " with: " + parameterString + " error: " + exc.StackTrace);
        return false;
      }

      return true;
    }

    public override bool execute()
    {
      GameData.Instance.logger.Log(-1, ScriptService.className, "execute parsed math with: " + this.variableOrAmount1 + " " + this.strOp + " " + this.variableOrAmount2 + " => " + resultTo);

      int var1Val = 0;

      try
      {
        // The literal is tried first, so a variable whose name parses as an integer is never
        // looked up.
        var1Val = int.Parse(this.variableOrAmount1);
      }
      catch (Exception)
      {
// try take variable values
        if (ScriptService.variableMapFromGameNumber.ContainsKey(this.variableOrAmount1))
        {
          var1Val = ScriptService.variableMapFromGameNumber[this.variableOrAmount1];
        }
      }

      int var2Val = 0;

      try
      {
        var2Val = int.Parse(this.variableOrAmount2);
      }
      catch (Exception)
      {
// try take variable values
        if (ScriptService.variableMapFromGameNumber.ContainsKey(this.variableOrAmount2))
        {
          var2Val = ScriptService.variableMapFromGameNumber[this.variableOrAmount2];
        }
      }

      // The result is a float so that division keeps its fraction until the final int cast; an
      // operator other than the five listed leaves it at 0.
      float result = 0.0f;

      if (this.strOp == "+")
      {
        result = var1Val + var2Val;

      }
      else if (this.strOp == "-")
      {
        result = var1Val - var2Val;

      }
      else if (this.strOp == "*")
      {
        result = var1Val * var2Val;

      }
      else if (this.strOp == "/")
      {
        // Division and modulo by zero both yield 0 instead of throwing.
        if (var2Val == 0)
        {
          result = 0.0f;
        }
        else
        {
          // For example, 7 / 2 gives 3.5, which the cast below stores as 3, and -7 / 2 gives -3.5,
          // which is stored as -3.
          result = var1Val / (float)var2Val;
        }
      }
      else if (this.strOp == "%")
      {
        if (var2Val == 0)
        {
          result = 0.0f;
        }
        else
        {
          result = var1Val % var2Val;
        }
      }

      GameData.Instance.logger.Log(-1, ScriptService.className, "execute math with: " + var1Val + " " + this.strOp + " " + var2Val + " => " + this.resultTo + "(" + (int)result + ")");
      ScriptService.variableMapFromGameNumber[this.resultTo] = (int)result;
      return true;
    }
  }
}
