/*
 * Evaluates an arithmetic string of numbers, + - * / and parentheses using two stacks, one for
 * operators and one for operands. Eval splits the text into tokens with a regex. For each operator
 * token it asks Precede whether to push it, drop a matched pair, or reduce, and every reduction
 * calls Operate on the top two operands. A '#' sentinel sits at the bottom of the operator stack
 * and is also appended to the input, so evaluation stops when the two meet.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Quanerel.Core
{
    public class MathExpr
    {
        /// <summary>
        /// Compares the operator on top of the stack (p) with the incoming one (q). The result
        /// means: '&lt;' push q, '&gt;' reduce p first, '=' matched pair, '?' invalid. Operators of
        /// equal rank give '&gt;', so 8-3-2 reduces left to right to 3.
        /// </summary>
        private static string Precede(string p, string q)
        {
            switch (p)
            {
                case "+":
                case "-":
                    if ("*/(".IndexOf(q) != -1)
                        return "<";
                    else
                        return ">";
                case "*":
                case "/":
                    if (q == "(")
                        return "<";
                    else
                        return ">";
                case "(":
                    if (q == ")")
                        return "=";
                    else
                        return "<";
                case ")":
                    if (q == "(")
                        return "?";
                    else
                        return ">";
                case "#":
                    if (q == "#")
                        return "=";
                    else
                        return "<";
                default:
                    return "?";
            }
        }


        private static double Operate(double a, char o, double b)
        {
            switch (o)
            {
                case '+':
                    return a + b;
                case '-':
                    return a - b;
                case '*':
                    return a * b;
                case '/':
                    // Division follows double rules, so a zero divisor yields infinity or NaN
                    // instead of throwing.
                    return a / b;
                default:
                    return 0;
            }
        }

        public static object Eval(string expression)
        {
            Stack optr = new Stack();
            Stack opnd = new Stack();
            int index = 0;
            double a = 0, b = 0;
            char theta;
            string c = "";
            // A token is one of three things: an optional minus followed by digits and an optional
            // decimal part, or any single non-digit. The minus counts as part of the number only
            // at the start or right after '('. Spaces are removed first, so '(-2)*3' becomes (,
            // -2, ), *, 3, #.
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(expression.Replace(" ", "") + "#", "(((?<=(^|\\())-)?\\d+(\\.\\d+)?|\\D)");

            optr.Push('#');



            // 得到操作数或运算符
            c = Convert.ToString(mc[index++]);

            // Example '2+3*4': '*' outranks '+', so both operators are pushed. At '#' the stack
            // reduces 3*4=12, then 2+12=14, and the loop exits with only '#' left.
            while ((c != "#") || (Convert.ToString(optr.Peek()) != "#"))
            {
                if ("+-*/()#".IndexOf(c) != -1)
                {
                    switch (Precede(optr.Peek().ToString(), c))
                    {
                        case "<":
                            optr.Push(c);
                            c = Convert.ToString(mc[index++]);
                            break;
                        case "=":
                            optr.Pop();
                            c = Convert.ToString(mc[index++]);
                            break;
                        case ">":
                            theta = Convert.ToChar(optr.Pop());
                            b = BaseUtil.VarToFloat(opnd.Pop());
                            a = BaseUtil.VarToFloat(opnd.Pop());
                            opnd.Push(Operate(a, theta, b));
                            break;
                        default:
                            // An invalid pair, such as ')' met with '(' on top, returns the string
                            // Error instead of a number.
                            return "Error";
                    }
                }
                else
                {
                    opnd.Push(c);
                    c = Convert.ToString(mc[index++]);
                }
            }

            // After any reduction the result is a double, but for a lone number such as '5' it is
            // the token string.
            return opnd.Pop();
        }

    }

}
