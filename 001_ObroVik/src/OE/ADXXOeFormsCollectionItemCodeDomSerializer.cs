namespace ObroVik.OE
{
/// <summary>
///  Code DOM serializer for <see cref="ADXOEFormCollectionItem"/>.
/// </summary>
internal class ADXXOeFormsCollectionItemCodeDomSerializer :
	System.ComponentModel.Design.Serialization.CodeDomSerializer
{

	/// <summary>
	/// The serializer used for both directions is looked up by this type's base type, not by the
	/// item type, so changing this field changes which serializer both methods delegate to.
	/// </summary>
	private System.Type formsManagerType = typeof(ObroVik.OE.ADXOEFormsManager);

	/// <summary>
	///  Deserializes the specified object.
	/// </summary>
	/// <param name="manager">An <see cref="System.ComponentModel.Design.Serialization.IDesignerSerializationManager"/> that provides a loader service for a series of serializers.</param>
	/// <param name="codeObject">A <see cref="System.CodeDom.CodeStatementCollection"/> that represents the CodeDOM element that was serialized previously.</param>
	/// <returns>The deserialized object.</returns>
	public override object Deserialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object codeObject)
	{
		System.ComponentModel.Design.Serialization.CodeDomSerializer baseSerializer = (System.ComponentModel.Design.Serialization.CodeDomSerializer) manager.GetSerializer(formsManagerType.BaseType, typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));
		return baseSerializer.Deserialize(manager, codeObject);
	}

	/// <summary>
	///  Serializes the specified object.
	/// </summary>
	/// <param name="manager">An <see cref="System.ComponentModel.Design.Serialization.IDesignerSerializationManager"/> that provides a loader service for a series of serializers.</param>
	/// <param name="value">The <see cref="System.ComponentModel.IComponent"/> to serialize.</param>
	/// <returns>The serialized code object, usually a <see cref="System.CodeDom.CodeStatementCollection"/>.</returns>
	public override object Serialize(System.ComponentModel.Design.Serialization.IDesignerSerializationManager manager, object value)
	{
		// Serialization is delegated to the base serializer first; only its statement list is
		// reordered here, and any other result is returned unchanged.
		System.ComponentModel.Design.Serialization.CodeDomSerializer baseSerializer = (System.ComponentModel.Design.Serialization.CodeDomSerializer) manager.GetSerializer(formsManagerType.BaseType, typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer));
		object codeObject = baseSerializer.Serialize(manager, value);
		if (codeObject is System.CodeDom.CodeStatementCollection) 
		{
			System.CodeDom.CodeStatementCollection statements = (System.CodeDom.CodeStatementCollection) codeObject;
			// The returned expression is not kept; the call is made before the statements are
			// scanned.
			SerializeToExpression(manager, value);
			System.CodeDom.CodeStatement itemIDStatement = null;
			for (int i=0; i < statements.Count; i++) 
			{
				if (statements[i] is System.CodeDom.CodeAssignStatement) 
				{
					System.CodeDom.CodeExpression cursor = ((System.CodeDom.CodeAssignStatement)statements[i]).Left;
					if (cursor is System.CodeDom.CodePropertyReferenceExpression) 
					{
						System.CodeDom.CodePropertyReferenceExpression codePropertyReference = cursor as System.CodeDom.CodePropertyReferenceExpression;
						if (codePropertyReference.TargetObject is System.CodeDom.CodeFieldReferenceExpression) 
						{
							System.CodeDom.CodeFieldReferenceExpression codeFieldReference = (System.CodeDom.CodeFieldReferenceExpression) codePropertyReference.TargetObject;
							// The property name is compared case-insensitively, and only
							// assignments whose target is a field reference are matched.
							if (codePropertyReference.PropertyName.ToUpper() == "ITEMID") 
							{
								itemIDStatement = statements[i];
								// Only the first matching assignment is moved; any later one keeps
								// its place.
								break;
							}
						}
						
					}
				}
			}
			// Move the ITEMID property statement to the end of the collection,
			// so that it is set after all other properties.
			if (itemIDStatement != null) 
			{
				statements.Remove(itemIDStatement);
				// Inserting at Count appends, so the identifier is assigned after every other
				// property when the generated code runs.
				statements.Insert(statements.Count, itemIDStatement);
			}
		}
		return codeObject;
	}
}
}
