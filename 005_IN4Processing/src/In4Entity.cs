using System.Collections.Generic;

namespace IN4Processing
{
	/// <summary>
	/// This is parent class for all In4... classes.
	/// </summary>
	public class In4Entity
	{
		// Child entities of this entity.
		private List<In4Entity> _listChildEntities = null;
		// Parent entity of this entity.
		private In4Entity _parentEntity = null;

		/// <summary>
		/// Nothing set.
		/// </summary>
		public In4Entity()
		{
		}

		/// <summary>
		/// Object's ID.
		/// </summary>
		public virtual object ID
		{
			// The base entity has no identity, so this returns null unless a subclass overrides
			// it.
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Gets parent entity.
		/// </summary>
		public In4Entity ParentEntity
		{
			get
			{
				return _parentEntity;
			}
		}

		/// <summary>
		/// Checks if there are other child entities.
		/// </summary>
		public bool IsChildEntities
		{
			get
			{
				return (_listChildEntities != null) && (_listChildEntities.Count > 0);
			}
		}
		/// <summary>
		/// Returns child entities count.
		/// </summary>
		public int ChildCount
		{
			get
			{
				if (_listChildEntities == null)
				{
					return 0;
				}
				else
				{
					return _listChildEntities.Count;
				}
			}
		}

		/// <summary>
		/// Gets child entity by index.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public In4Entity GetChildEntity(int index)
		{
			// A null list, a negative index or an index at or past the count all end in the same
			// exception below.
			if ((_listChildEntities != null) && (index >= 0) && (index < _listChildEntities.Count))
			{
				return _listChildEntities[index];
			}
			throw new System.IndexOutOfRangeException();
		}

		/// <summary>
		/// Adds child entity.
		/// </summary>
		/// <param name="childEntity"></param>
		public void AddChildEntity(In4Entity childEntity)
		{
			// The list is created on the first add, sized from the model so that a full set of
			// children fits without growing.
			if (_listChildEntities == null)
			{
				// For a data object, capacity is taken from the number of attributes in its object
				// model.
				if ((this is In4DataObject) && ((In4DataObject)this).ModelEntity is In4ModelObject &&
					((In4ModelObject)((In4DataObject)this).ModelEntity).Attributes != null &&
					((In4ModelObject)((In4DataObject)this).ModelEntity).Attributes.Count > 0)
				{
					_listChildEntities = new List<In4Entity>(((In4ModelObject)((In4DataObject)this).ModelEntity).Attributes.Count);
				}
				else if ((this is In4DataComplexEntity) && ((In4DataComplexEntity)this).ModelEntity is In4ModelComplexEntity &&
					((In4ModelComplexEntity)((In4DataComplexEntity)this).ModelEntity).Fields != null &&
					((In4ModelComplexEntity)((In4DataComplexEntity)this).ModelEntity).Fields.Count > 1)
				{
					_listChildEntities = new List<In4Entity>(((In4ModelComplexEntity)((In4DataComplexEntity)this).ModelEntity).Fields.Count);
				}
				else
				{
					_listChildEntities = new List<In4Entity>();
				}
			}
			_listChildEntities.Add(childEntity);
			// The parent link is set here only, so entities added this way always point back to
			// this one.
			childEntity._parentEntity = this;
		}
	}
}
