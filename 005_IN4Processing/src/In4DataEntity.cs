using System;

namespace IN4Processing
{
	/// <summary>
	/// This is parent class for all In4Data... classes, derived from In4Entity (basic class).
	/// Holds data in memory.
	/// </summary>
	public class In4DataEntity : In4Entity
	{
		// Model of this entity.
		private In4ModelEntity _modelEntity = null;
		// Application's attached value.
		private Object _tag = null;

		// Stores values model by value.
		protected In4Value _in4Data = new In4Value();

		/// <summary>
		/// Inits. model entity.
		/// </summary>
		/// <param name="modelEntity"></param>
		public In4DataEntity(In4ModelEntity modelEntity)
		{
			_modelEntity = modelEntity;
		}

		/// <summary>
		/// Application's attached value.
		/// </summary>
		public object Tag
		{
			get
			{
				return _tag;
			}
			set
			{
				_tag = value;
			}
		}
		/// <summary>
		/// Entity's model.
		/// </summary>
		public In4ModelEntity ModelEntity
		{
			get
			{
				return _modelEntity;
			}
			set
			{
				_modelEntity = value;
			}
		}

		/// <summary>
		/// Gets model for this entity.
		/// </summary>
		/// <returns></returns>
		public In4Model GetModel()
		{
			if (_modelEntity != null)
			{
				return _modelEntity.GetModel();
			}
			return null;
		}

		/// <summary>
		/// Checks if there is no data.
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty()
		{
			// A data object counts as not empty even when it has no children and no value.
			if (this is In4DataObject)
			{
				// Always not empty
				return false;
			}
			// An entity with children is judged only by them and its own value is ignored; it is
			// empty unless some child is not.
			if (IsChildEntities)
			{
				for (int i = 0; i < ChildCount; i++)
				{
					In4DataEntity childEntity = GetChildEntity(i) as In4DataEntity;
					if (childEntity != null && (childEntity.IsEmpty() == false))
					{
						return false;
					}
				}
			}
			else
			{
				// A value counts as data when it is an enum value or when its text is neither
				// empty nor a lone "-".
				if ((_in4Data != null) && (_in4Data.Value != null))
				{
					if ((_in4Data.Value is In4ModelEnumValue) ||
						((_in4Data.Value.ToString().Length > 0) && (_in4Data.Value.ToString() != "-")))
					{
						// For a multiple value, only the list entries decide; if the list is null
						// or empty, the entity is empty.
						if (_in4Data.Multiple)
						{
							if (_in4Data.ListMultipleValue != null && _in4Data.ListMultipleValue.Count > 0)
							{
								for (int i = 0; i < _in4Data.ListMultipleValue.Count; i++)
								{
									if (_in4Data.ListMultipleValue[i] != null && _in4Data.ListMultipleValue[i].ToString().Length > 0 && _in4Data.ListMultipleValue[i].ToString() != "-")
									{
										return false;
									}
								}
							}
						}
						else
						{
							return false;
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Checks if there is no data on multiple index.
		/// </summary>
		/// <returns></returns>
		public bool IsEmpty(int multipleIndex)
		{
			bool result = true;
			// The children are checked at the same index, so a child that is not multiple is
			// judged by its single value.
			if (IsChildEntities)
			{
				for (int i = 0; i < ChildCount; i++)
				{
					In4DataEntity childEntity = GetChildEntity(i) as In4DataEntity;
					if (childEntity != null && (childEntity.IsEmpty(multipleIndex) == false))
					{
						result = false;
						break;
					}
				}
			}
			else
			{
				if ((_in4Data != null) && (_in4Data.Value != null))
				{
					if ((_in4Data.Value is In4ModelEnumValue) ||
						((_in4Data.Value.ToString().Length > 0) && (_in4Data.Value.ToString() != "-")))
					{
						if (_in4Data.Multiple)
						{
							if (_in4Data.ListMultipleValue != null && _in4Data.ListMultipleValue.Count > 0)
							{
								for (int i = 0; i < _in4Data.ListMultipleValue.Count; i++)
								{
									// A negative index checks every entry. For example, entries
									// {"-", "5"} are not empty for index -1 or 1, but are empty
									// for index 0.
									if (multipleIndex < 0 || i == multipleIndex)
									{
										if (_in4Data.ListMultipleValue[i] != null && _in4Data.ListMultipleValue[i].ToString().Length > 0 && _in4Data.ListMultipleValue[i].ToString() != "-")
										{
											result = false;
											break;
										}
									}
								}
							}
						}
						else
						{
							result = false;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Stored value.
		/// </summary>
		public In4Value In4Data
		{
			get
			{
				return _in4Data;
			}
			set
			{
				_in4Data = value;
			}
		}

		/// <summary>
		/// Gets value.
		/// </summary>
		/// <returns></returns>
		public object GetValue()
		{
			if (_in4Data != null)
			{
				return _in4Data.Value;
			}
			return null;
		}
		/// <summary>
		/// Gets the first parent entity which is type of In4DataAttribute.
		/// </summary>
		/// <returns></returns>
		public In4DataAttribute GetCurrentIn4DataAttribute()
		{
			// The search begins with this entity itself, so an entity of the wanted type returns
			// itself.
			In4Entity parentEntity = this as In4Entity;
			while (parentEntity != null && !(parentEntity is In4DataAttribute))
			{
				parentEntity = parentEntity.ParentEntity;
			}
			// Returns null when no entity of this type is found up to the root.
			return parentEntity as In4DataAttribute;
		}
		/// <summary>
		/// Gets the first parent entity which is type of In4DataObject.
		/// </summary>
		/// <returns></returns>
		public In4DataObject GetCurrentIn4DataObject()
		{
			In4Entity parentEntity = this as In4Entity;
			while (parentEntity != null && !(parentEntity is In4DataObject))
			{
				parentEntity = parentEntity.ParentEntity;
			}
			return parentEntity as In4DataObject;
		}
		/// <summary>
		/// Gets the first parent entity which is type of In4Data.
		/// </summary>
		/// <returns></returns>
		public In4Data GetCurrentIn4Data()
		{
			In4Entity parentEntity = this as In4Entity;
			while (parentEntity != null && !(parentEntity is In4Data))
			{
				parentEntity = parentEntity.ParentEntity;
			}
			return parentEntity as In4Data;
		}
	}
}
