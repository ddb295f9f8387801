using talnoza.Formulas;
using Xunit;

namespace Core.Tests
{
    public class FormulasTests
    {
        [Fact]
        public void Placeholder() { Assert.NotNull(new Engine("1+2").EVal()); }
    }
}
