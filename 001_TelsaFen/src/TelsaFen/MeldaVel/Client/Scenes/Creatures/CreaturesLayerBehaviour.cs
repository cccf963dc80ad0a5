/*
 * Runs the creatures panel, which shows the player's creatures in a swipeable pager, a picker of
 * six creature types for making a new one, or an empty state. Render stores the list and picks
 * List or Empty mode, and the add button switches to Create mode. Each pager move updates the
 * texts; in List mode it also saves the shown creature's id to storage. The public button handlers
 * turn the current page into events on subjects, which are exposed as observables. The shared
 * currentIndex links the pager position to those events, and how it is read depends on
 * CurrentRenderMode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using NGettext;
using UniRx;

using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Scenes.Creatures.Views;
using TelsaFen.MeldaVel.Client.Models;

using TelsaFen.MeldaVel.Protocol.Creatures;

namespace TelsaFen.MeldaVel.Client.Scenes.Creatures
{
	public class CreaturesLayerBehaviour : MonoBehaviour
	{
		/// <summary>
		/// The mode decides how a page index is read. In List it points into the player's
		/// creatures, in Create it stands for a creature type, and Empty has no pages.
		/// </summary>
		public enum RenderMode
		{
			List,
			Empty,
			Create
		}

		public RenderMode CurrentRenderMode { get; private set; }
		public bool IsEditLayerOpen { get; private set; }

		[SerializeField]
		private Button
			addButton;

		[SerializeField]
		private Text
			titleText;

		[SerializeField]
		private Text
			creatureTitleText;
		
		[SerializeField]
		private Text
			creatureTypeText;
		
		[SerializeField]
		private Text
			noticeText;

		[SerializeField]
		private ViewPagerBehaviour
			viewPagerLayout;

		[SerializeField]
		private Button
			infoButton;

		[SerializeField]
		private Button
			removeButton;

		[SerializeField]
		private Button
			doneButton;
		
		// events
		private readonly ISubject<Boolean>
			onBackSubject = new Subject<Boolean> ();

		private readonly ISubject<CreatureEntity>
			onCreateCreatureSubject = new Subject<CreatureEntity> ();

		private readonly ISubject<CreatureEntity>
			onEditCreatureSubject = new Subject<CreatureEntity> ();

		private readonly ISubject<CreatureEntity>
			onRemoveCreatureSubject = new Subject<CreatureEntity> ();

		private readonly ISubject<CreatureEntity>
			onDetailsCreatureSubject = new Subject<CreatureEntity> ();

		// contextual data
		private CreaturesListEntity currentEntity = null;
		/// <summary>
		/// Set by each pager change and reset to 0 after a render. In List mode it indexes
		/// currentEntity.Creatures; in Create mode it is the type id minus one.
		/// </summary>
		private Int32 currentIndex = 0;	// zero based

		// Use this for initialization
		private void Start ()
		{
			var catalog = Messages.UnsafeInstance ().Catalog;
			titleText.text = catalog.GetString ("Creatures");
			noticeText.text = catalog.GetString ("Swipe To Change");
			viewPagerLayout.OnChangeReceiver.Subscribe (OnViewPagerPositionChange);
		}

		public void Render (CreaturesListEntity entity)
		{
			currentEntity = entity;

			// A null entity hides the add button, so Create mode can only be reached after a list
			// has been rendered, even an empty one.
			if (entity != null) {
				GameObjects.Active (addButton.gameObject);
			} else {
				GameObjects.NotActive (addButton.gameObject);
			}

			if (entity != null && !entity.Creatures.IsNullOrEmpty ()) {
				GameObjects.Active (creatureTitleText.gameObject,
					creatureTypeText.gameObject, noticeText.gameObject,
					viewPagerLayout.gameObject, removeButton.gameObject,
					infoButton.gameObject);
				GameObjects.NotActive (doneButton.gameObject);
				// Sorts the list in place by descending Id, e.g. Ids 3, 7, 5 become 7, 5, 3.
				// Pages, currentIndex and the stored selection all follow this sorted order.
				entity.Creatures.Sort ((a, b) => -1 * a.Id.CompareTo (b.Id));
				CurrentRenderMode = RenderMode.List;

				// creatures routine
				List<GameObject> cells = new List<GameObject> ();
				foreach (CreatureEntity creature in entity.Creatures) {

					Int32 type = creature.TypeId;
					// A type with no prefab yields null. A blank cell keeps its page, so page i
					// stays creature i.
					GameObject cell = Util.Behaviour.CreaturePrefabBehaviour.NewInstance (type);

					if (null != cell) {
						cells.Add (cell);
					} else {
						cells.Add (new GameObject ());
					}
				}

				viewPagerLayout.SetObjects (cells);
				// Called directly so the texts and the stored selection match page 0 as soon as
				// the pages are replaced.
				OnViewPagerPositionChange (0);
			} else {
				RenderEmpty ();
			}
		}

		public void ViewCreatureDetails ()
		{
			viewPagerLayout.ViewCurrentCell ();
		}

		public void UnViewCreatureDetails ()
		{
			viewPagerLayout.PutViewedCellBack ();
		}

		private void RenderEmpty ()
		{
			CurrentRenderMode = RenderMode.Empty;
			GameObjects.NotActive (creatureTitleText.gameObject,
				creatureTypeText.gameObject, noticeText.gameObject,
				viewPagerLayout.gameObject, removeButton.gameObject,
				infoButton.gameObject, doneButton.gameObject);
		}

		private void RenderCreate ()
		{
			CurrentRenderMode = RenderMode.Create;
			GameObjects.NotActive (addButton.gameObject);
			GameObjects.NotActive (removeButton.gameObject);
			GameObjects.Active (creatureTitleText.gameObject,
				creatureTypeText.gameObject, noticeText.gameObject,
				viewPagerLayout.gameObject, infoButton.gameObject,
				doneButton.gameObject);

			List<GameObject> cells = new List<GameObject> ();
			// Offers six types, 1 to 6. Page i shows type i + 1, e.g. page 2 is type 3.
			for (Int32 type = 1; type <= 6; type++) {
				GameObject cell = Util.Behaviour.CreaturePrefabBehaviour.NewInstance (type);
				if (null != cell) {
					cells.Add (cell);
				} else {
					cells.Add (new GameObject ());
				}
			}

			viewPagerLayout.SetObjects (cells);
			OnViewPagerPositionChange (0);
		}

		private void OnViewPagerPositionChange (Int32 index)
		{
			// Nothing has been rendered yet, so there is no list to index into.
			if (currentEntity == null)
				return;
			
			currentIndex = index;
			var catalog = Messages.UnsafeInstance ().Catalog;
			if (CurrentRenderMode == RenderMode.List) {
				var creature = currentEntity.Creatures [index];

				creatureTypeText.text = Models.Creatures.FetchNameByTypeId (creature.TypeId);

				// Each swipe in List mode overwrites the stored selection with the id of the
				// creature now on screen.
				var storage = Client.Settings.StorageImpl.Instance;
				// store this creature as current selected
				storage.LastSelectedCreatureId =
					currentEntity.Creatures [currentIndex].Id;
			} else if (CurrentRenderMode == RenderMode.Create) {
				var type = index + 1;
				creatureTitleText.text = catalog.GetString ("Select Creature");
				creatureTypeText.text = Models.Creatures.FetchNameByTypeId (type);
				GameObjects.Active (doneButton.gameObject);
				GameObjects.NotActive (addButton.gameObject);
			}
		}

		public void OnActionButtonClick ()
		{
			if (CurrentRenderMode == RenderMode.Create) {
				// The new creature carries only a type id taken from the page, e.g. page 0 gives
				// TypeId 1.
				onCreateCreatureSubject.OnNext (new CreatureEntity { TypeId = currentIndex + 1 });
			}
		}

		public void OnRemoveButtonClick ()
		{
			onRemoveCreatureSubject.OnNext (currentEntity.Creatures [currentIndex]);
		}

		public void OnBackButtonClick ()
		{
			if (CurrentRenderMode == RenderMode.Create) {
				// Emits true when leaving Create mode and false from List or Empty mode. The
				// subscriber decides what each value means.
				onBackSubject.OnNext (true);
			} else {
				onBackSubject.OnNext (false);
			}
		}

		public void OnDetailsButtonClick ()
		{
			// Only a List page stands for one of the player's creatures; a Create page is a type.
			if (CurrentRenderMode == RenderMode.List) {
				onDetailsCreatureSubject.OnNext (currentEntity.Creatures [currentIndex]);
			}
		}

		public void OnAddButtonClick ()
		{
			// Pressing add again while already in Create mode does nothing, so the type picker is
			// not rebuilt.
			if (CurrentRenderMode != RenderMode.Create) {
				RenderCreate ();
			}
		}

		public IObservable<Boolean> BackReceiver {
			get { return onBackSubject; }
		}

		public IObservable<CreatureEntity> CreateCreatureReceiver {
			get { return onCreateCreatureSubject; }
		}

		public IObservable<CreatureEntity> EditCreatureReceiver {
			get { return onEditCreatureSubject; }
		}

		public IObservable<CreatureEntity> RemoveCreatureReceiver {
			get { return onRemoveCreatureSubject; }
		}

		public IObservable<CreatureEntity> DetailsCreatureReceiver {
			get { return onDetailsCreatureSubject; }
		}
	}
}
