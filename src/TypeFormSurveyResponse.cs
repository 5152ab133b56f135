/// <summary>
/// Reply carrying one TypeForm survey through a read-write property.
/// </summary>
public class TypeFormSurveyResponse : SyreRia.BaseResponse
{
	private TypeFormSurvey typeForm;
	
	public TypeFormSurvey TypeForm 
	{
		get { return typeForm; }
		set { typeForm = value; }
	}
}
