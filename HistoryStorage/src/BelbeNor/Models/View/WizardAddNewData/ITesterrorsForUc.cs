using BelbeNor.Models.View.WizardAddNewData;

namespace BelbeNor.Models.View.WizardAddNewData
{
	// Token: 0x020002C4 RID: 708
	internal interface ITesterrorsForUc
	{
		// Token: 0x06001151 RID: 4433
		bool IsErrors();
	}
}
