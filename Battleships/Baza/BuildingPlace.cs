/*
 * Baza builds a playable base from a root GameObject and serialized data. The constructor merges
 * building and cannon places into one list, creates ColonyHealth under the "Buildings" child and
 * keeps BaseSide in step with its team's side. It creates a people source only outside building
 * mode and turns on only the cannon slots named in the spawn data. It then registers the base with
 * ObjectCollect and sets itself as owner of every PartObject below the root. Activate and
 * Deactivate drive spawning and cannons. AddBuilding and AddCannon record choices per place
 * number, and ShowPreviewCannon and HidePreviewCannon swap a temporary cannon render in and out.
 */
using System;
using System.Collections.Generic;
using Battleships.Cannons;
using Battleships.Modes;
using Gamemaker;
using Gamemaker.Misc;
using Helpers;
using UniRx;
using UnityEngine;
using System.Linq;
using Side = Battleships.Modes.Side;

namespace Battleships.Baza {
    /// <summary>
    /// Spawn description for one base; the Baza constructor replaces a null buildingPlaces or
    /// cannonPlaces with an empty list on this object itself.
    /// </summary>
    [Serializable]
    public class BazaSpawnData {
        public Side   baseSide;
        public bool   buildingMode;
        public List<BuildingPlace> buildingPlaces;
        public List<BuildingPlace>         cannonPlaces;
    }
    /// <summary>
    /// A place number paired with a key; for cannons, numePlace is matched against
    /// PlaceForBuilding.numKey and nameKey against ColonyCannonData.id.
    /// </summary>
    [Serializable]
    public class BuildingPlace
    {
        public int    numePlace;
        public string nameKey;
    }
    public class Baza : ISide, IDestroy
    {
        /// <summary>
        /// Template data; the constructor works on Copier.Clone results of the health and people
        /// data rather than on these fields directly.
        /// </summary>
        [Serializable]
        public class BazaData
        {
            [CopyDeep]
            public ColonyHealth.ColonyHealthData                             colonyHealthData;
            [CopyDeep]
            public Battleships.People.SourcePeople.SourcePeopleData          sourcePeopleData;
            public string                                                    nameCannonObject;
            [CopyDeep]
            public List<ColonyCannon.ColonyCannonData>                       cannonsData;
        }
        
        
        public int          ID { get;         private set; }
        public ColonyHealth ColonyHealth { get; private set; }
        public ColonySourcePeople SourcesPeople { get; private set; }
        public ReactiveProperty<Side> BaseSide { get; private set; }
        /// <summary>
        /// Building places and cannon places share this one list, looked up by numePlace in
        /// AddBuilding and AddCannon.
        /// </summary>
        public List<BuildingPlace>         BuildingPlaces { get;          private set; }

        /// <summary>
        /// Kept from the spawn data so that cannons created later in AddCannon get the same mode as
        /// those made by the constructor.
        /// </summary>
        private bool buildingMode;

        public GameObject Render         { get; set; }
        
        private BazaData data;
        private GameObject rootBaza;
        /// <summary>
        /// Preview state: ShowPreviewCannon sets both fields, HidePreviewCannon reshows the hidden
        /// cannon, and AddCannon clears both.
        /// </summary>
        private ColonyCannonRender previewCannon;
        private ColonyCannon hideColonyCannon;
        public List<ColonyCannon>    cannons = new List<ColonyCannon>();

        public Baza(GameObject rootBaza, BazaData data, BazaSpawnData createBazaSnapshot)
        {
            // This ID is handed to every ColonyCannon the base creates.
            ID                               = GameInfo.GetUniqueID();
            this.rootBaza = rootBaza;
            Render   = rootBaza;
            this.data = data;
            
            buildingMode = createBazaSnapshot.buildingMode;

            BuildingPlaces = new List<BuildingPlace>();
            // Both lists are normalised before use because the cannon loop below iterates
            // cannonPlaces.
            if (createBazaSnapshot.buildingPlaces == null)
                createBazaSnapshot.buildingPlaces = new List<BuildingPlace>();
            createBazaSnapshot.buildingPlaces.ForEach(x => BuildingPlaces.Add(x));
            
            if (createBazaSnapshot.cannonPlaces == null)
                createBazaSnapshot.cannonPlaces = new List<BuildingPlace>();
            createBazaSnapshot.cannonPlaces.ForEach(x => BuildingPlaces.Add(x));
            
            // The property is built over an empty source, so its value comes from the forced set
            // on the next line, which notifies subscribers even when the value is unchanged.
            BaseSide = new ReactiveProperty<Side>(Observable.Empty<Side>(createBazaSnapshot.baseSide));
            BaseSide.SetValueAndForceNotify(createBazaSnapshot.baseSide);


            
            // The "Buildings" child is the shared parent for ColonyHealth and the people source.
            var buildings = rootBaza.GetComponent<Transform>().FindChild("Buildings").gameObject;

            #region Building

            ColonyHealth.ColonyHealthData colonyHealthData = Copier.Clone(data.colonyHealthData);
            colonyHealthData.side = createBazaSnapshot.baseSide;
            ColonyHealth = new ColonyHealth(buildings, colonyHealthData, createBazaSnapshot.buildingPlaces, 
                                            !createBazaSnapshot.buildingMode, createBazaSnapshot.buildingMode);
            
            // Side changes of the health team are pushed into BaseSide, again with forced
            // notification.
            ColonyHealth.MyTeam.Side.Subscribe(x => BaseSide.SetValueAndForceNotify(x));

            #endregion

            

            
           
            
            #region Spawn people

            // Outside building mode only; in building mode SourcesPeople stays null, which Destroy
            // tolerates through ?. while Activate and Deactivate call it directly.
            if (!createBazaSnapshot.buildingMode)
            {
                Battleships.People.SourcePeople.SourcePeopleData sourcePeopleData = Copier.Clone(data.sourcePeopleData);
                SourcesPeople = new ColonySourcePeople(buildings, sourcePeopleData); 
            }
            

            #endregion Spawn people


            #region Cannon
            
            // Every slot object named nameCannonObject is switched off first, so only slots listed
            // in cannonPlaces end up active; with three slots and one place numbered 2, only the
            // slot whose numKey is 2 is shown.
            var allChildrenCopy = HierarchyHelpers.GetAllGameObjects(rootBaza, false)
                .FindAll(x => x.name == data.nameCannonObject);
            allChildrenCopy.ForEach(x => x.SetActive(false));

            foreach (var cannonSpawnInfo in createBazaSnapshot.cannonPlaces)
            {
                var singleCannon = allChildrenCopy
                    .FirstOrDefault(x => x.GetComponent<PlaceForBuilding>()?.numKey == cannonSpawnInfo.numePlace);
                // Removing the matched slot stops a later entry from picking the same object.
                allChildrenCopy.Remove(singleCannon);
                singleCannon.gameObject.SetActive(true);
                cannons.Add(new ColonyCannon(ID, singleCannon, 
                                             data.cannonsData.FirstOrDefault(x => x.id == cannonSpawnInfo.nameKey),
                                             BaseSide.Value, cannonSpawnInfo.numePlace,
                                             createBazaSnapshot.buildingMode));
                // In building mode each cannon is shown at once as a non-preview model.
                if (createBazaSnapshot.buildingMode)
                    cannons.Last().Show(preview:false);
            }
            #endregion

            ObjectCollect.Registry(this);
            
            
            // Every PartObject under the root gets this base as its Owner.
            var allPartObjects = rootBaza.GetComponentsInChildren<PartObject>().ToList();
            allPartObjects.ForEach(x => x.Owner = this);
        }

        /// <summary>
        /// Unregisters first, then tears down people, health and cannons before destroying the root
        /// object and dropping the data reference.
        /// </summary>
        public void Destroy()
        {
            ObjectCollect.Unregistry(this);
            SourcesPeople?.Destroy();
            ColonyHealth?.Destroy();
            cannons.ForEach(x => x.Destroy());
            
            if (rootBaza != null)
                GameObject.Destroy(rootBaza);
            data = null;
        }

        public bool IsActive { get; set; }

        /// <summary>
        /// Starts the people spawner and every cannon with the current side.
        /// </summary>
        public void Activate()
        {
            IsActive = true;
            SourcesPeople.StartSpawnGenerator(BaseSide.Value);
            foreach (var cannon in cannons)
            {
                cannon.Activate(BaseSide.Value);
            }
        }

        public void Deactivate()
        {
            IsActive = false;
            SourcesPeople.StopSpawnGenerator();
            foreach (var cannon in cannons)
            {
                cannon.Deactivate();
            }
        }

        /// <summary>
        /// An existing entry for the place has its key replaced, so the count stays the same: place
        /// 3 with key "a" becomes key "b" after AddBuilding(3, "b"); an unknown place is appended.
        /// ColonyHealth is updated either way.
        /// </summary>
        public void AddBuilding(int place, string nameKey)
        {

            if (BuildingPlaces.Exists(x => x.numePlace == place))
                BuildingPlaces.FirstOrDefault(x => x.numePlace == place).nameKey = nameKey;
            else
                BuildingPlaces.Add(new BuildingPlace{ nameKey = nameKey , numePlace = place});

                ColonyHealth?.AddBuilding(place, nameKey);
        }

        /// <summary>
        /// Clears the preview first, destroying its render and forgetting the hidden cannon without
        /// reshowing it. It then records the place, takes any cannon at this place out of the list
        /// and builds a new one on the slot whose numKey matches.
        /// </summary>
        public void AddCannon(int place, string nameKey)
        {
            hideColonyCannon = null;
            previewCannon?.Destroy();
            previewCannon    = null;
            
            if (BuildingPlaces.Exists(x => x.numePlace == place))
                BuildingPlaces.FirstOrDefault(x => x.numePlace == place).nameKey = nameKey;
            else
                BuildingPlaces.Add(new BuildingPlace{ nameKey = nameKey , numePlace = place});

            var currentChoiceCannon = cannons.FirstOrDefault(x => x.NumPlace == place);
            if (currentChoiceCannon != null)
            {
                cannons.Remove(currentChoiceCannon);
            }
            
            var allChildren     = HierarchyHelpers.GetAllGameObjects(rootBaza, true);
            var allChildrenCopy = allChildren.FindAll(x => x.name == data.nameCannonObject);
            
            var baseCannon = allChildrenCopy.FirstOrDefault(x => x.GetComponent<PlaceForBuilding>()?.numKey == place);
            
            baseCannon.gameObject.SetActive(true);
            cannons.Add(new ColonyCannon(ID, baseCannon, 
                                         data.cannonsData.FirstOrDefault(x => x.id == nameKey),
                                         BaseSide.Value, place, buildingMode));
            cannons.Last().Show(preview:false);
        }

        /// <summary>
        /// Hides the current cannon at the place, if any, and shows a preview render with model
        /// nameKey on the matching slot; HidePreviewCannon or AddCannon ends the preview.
        /// </summary>
        public void ShowPreviewCannon(int place, string nameKey)
        {
            hideColonyCannon = cannons.FirstOrDefault(x => x.NumPlace == place);
            hideColonyCannon?.Hide();
            
            var allChildren     = HierarchyHelpers.GetAllGameObjects(rootBaza, true);
            var allChildrenCopy = allChildren.FindAll(x => x.name == data.nameCannonObject);
            
            var baseCannon = allChildrenCopy.FirstOrDefault(x => x.GetComponent<PlaceForBuilding>()?.numKey == place);
            
            baseCannon.gameObject.SetActive(true);
            previewCannon = new ColonyCannonRender(baseCannon, true);
            previewCannon.SetModel(nameKey);
            previewCannon.Show(true);
        }

        /// <summary>
        /// Destroys the preview render and brings back the cannon hidden by ShowPreviewCannon.
        /// </summary>
        public void HidePreviewCannon()
        {
            previewCannon?.Destroy();
            hideColonyCannon?.Show(preview:false);
        }

        /// <summary>
        /// ISide member; reads the current BaseSide value.
        /// </summary>
        public Side Side => BaseSide.Value;
    }
}
