using System;

namespace Obf_L
{
	internal struct ArrayMetadata
	{
		private Type elementType;

		private bool isArray;

		private bool isList;

		public Type ElementType
		{
			get
			{
				// An unset element type reads as LitJson.JsonData, so a default-constructed struct never
				// reports null here.
				if (elementType == null)
				{
					return typeof(LitJson.JsonData);
				}
				return elementType;
			}
			set
			{
				elementType = value;
			}
		}

		public bool IsArray
		{
			get
			{
				return isArray;
			}
			set
			{
				isArray = value;
			}
		}

		public bool IsList
		{
			get
			{
				return isList;
			}
			set
			{
				isList = value;
			}
		}
	}
}
