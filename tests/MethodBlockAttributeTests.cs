using MethodBlockAttribute;
using Xunit;

public class MethodBlockAttributeTests
{
    [Fact]
    public void OmittedArgumentLeavesItsFieldNull()
    {
        // Only description is passed. Name is left out and must stay null.
        var a = new MethodAttribute(description: "d");
        Assert.Null(a.Name);
        Assert.Equal("d", a.Description);
    }
}
