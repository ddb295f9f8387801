/*
 * Checks the formula Engine: variables set directly or supplied through the OnGetVar event,
 * operator precedence, string concatenation and culture-independent number parsing. Errors come
 * back in two forms, either as an exception from EVal or as a DataItem flagged IsError with a
 * Message.
 */
using System;
using System.Globalization;
using talnoza.Formulas;
using Xunit;

namespace Core.Tests
{
    public class FormulasTests
    {
        [Fact]
        public void EvaluatesVariablesFromGetVarEventAndBuiltIns()
        {
            // With horas 45, tarifa 10 and base 1000, both AND conditions hold, so the IF yields
            // (45 - 40) * 10 * 2 = 100, and adding base gives 1100.
            Engine engine = new Engine("IF(AND(horas > 40, tarifa > 0), (horas - 40) * tarifa * 2, 0) + base", true, true);
            engine.Core.setNumericVar("tarifa", 10);
            // The handler supplies horas and base only when the engine reports them undefined;
            // tarifa is already set and needs no answer.
            engine.Core.OnGetVar += (s, e) =>
            {
                if (e.IsUndefined && e.VarName == "horas") e.VarValue.NumericValue = 45;
                if (e.IsUndefined && e.VarName == "base") e.VarValue.NumericValue = 1000;
            };
            DataItem r = engine.EVal();
            Assert.False(r.IsError, r.Message);
            Assert.Equal(1100m, r.NumericValue);
        }

        [Fact]
        public void OperatorsBindByPriority()
        {
            Assert.Equal(13m, new Engine("2 + 3 * 4 - 1").EVal().NumericValue);
            Assert.Equal(20m, new Engine("(2 + 3) * 4").EVal().NumericValue);
            // This gives 1 only if division and multiplication share a level and run left to right
            // (10 / 4 * 2 = 5), and == binds looser than both, with true returned as 1.
            Assert.Equal(1m, new Engine("10 / 4 * 2 == 5").EVal().NumericValue);
            // 2 * 3 + 4 is 10, so 1 == 10 yields 0.
            Assert.Equal(0m, new Engine("1 == 2 * 3 + 4").EVal().NumericValue);
            // 2 * 3 + 4 * 2 - 1 is 13, so 20 > 13 yields 1.
            Assert.Equal(1m, new Engine("20 > 2 * 3 + 4 * 2 - 1").EVal().NumericValue);
            Assert.Equal("ab", new Engine("\"a\" + \"b\"").EVal().StringValue);
            // A number is read with its dot where the culture's decimal separator is a comma.
            CultureInfo cultura = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try { Assert.Equal(3m, new Engine("1.5 * 2").EVal().NumericValue); }
            finally { CultureInfo.CurrentCulture = cultura; }
        }

        [Fact]
        public void ReportsBadExpressions()
        {
            // Unbalanced or truncated syntax throws from EVal. An unknown function, division by
            // zero and a type mismatch instead return a DataItem with IsError set.
            Assert.ThrowsAny<Exception>(() => new Engine("(1 + 2").EVal());
            Assert.ThrowsAny<Exception>(() => new Engine("1 +").EVal());
            Assert.True(new Engine("NOEXISTE(1)").EVal().IsError);
            Assert.True(new Engine("1 / 0").EVal().IsError);
            Assert.Equal("Tipos no coinciden", new Engine("1 + \"a\"").EVal().Message);
            // An operand where an operator goes is an error of the expression, not of the variable.
            Engine seguidos = new Engine("x 2");
            seguidos.Core.setNumericVar("x", 10);
            Assert.True(seguidos.EVal().IsError);
            Assert.False(seguidos.Core.getVar("x").IsError);

            Engine engine = new Engine("x + 1");
            // Setting RiseError in the handler turns an unresolved variable into an exception
            // whose message is the handler's ErrorMessage.
            engine.Core.OnGetVar += (s, e) => { e.RiseError = true; e.ErrorMessage = "sin valor: " + e.VarName; };
            Assert.Equal("sin valor: x", Assert.ThrowsAny<Exception>(() => engine.EVal()).Message);
        }
    }
}
