/*
 * Declares how a host drives the plug-in: it passes a BeamDesignInput to Initialize, runs Analyze,
 * then reads back the analysis message, bearing reactions, hanger models, JSON-held accessory data
 * and report bytes. The example host keeps that order, Initialize, then Analyze, then the getters.
 * It passes DataIdentifier back into GetReportBytes, and GetBatchPDFBytes takes a list of such
 * Guids.
 */
using System;
using System.Collections.Generic;
using StructuredDesign.Common;
using StructuredDesign.Engineering.BeamDesign.Model;
using Load = StructuredDesign.Engineering.BeamDesign.Model.Loading.Load;

namespace LANTERIX.TriforceInterface
{
    /// <summary>
    /// The contract through which the beam design host finds the plug-in (MEF export) and drives it.
    /// </summary>
    public interface IOJController
    {
        string AnalysisMessage { get; }
        double LeftHangerAngleDegrees { get; set; }
        double RightHangerAngleDegress { get; set; }
        List<object> ManualStrongbacks { get; set; }
        string GussetsJSON { get; set; }
        string WoodPostsJSON { get; set; }
        string WoodFillersJSON { get; set; }
        string LumberBlockFillerJSON { get; set; }
        double DeflectionCreep { get; set; }
        double DeflectionCreepMax { get; set; }
        Guid DataIdentifier { get; }
        string LeftHangerModel { get; }
        string RightHangerModel { get; }

        void Initialize(BeamDesignInput beamDesignInput);
        void Analyze();
        void ShowTriforceUI(BeamDesignInput beamDesignInput);
        void ShowDefaultTriforceUI(DesignMethod defaultDesignMethod, BuildingCodeUSA buildingCodeUSA, BuildingCodeCanada buildingCodeCanada);
        void ShowOutput();
        byte[] GetReportBytes(Guid dataIdentifier);
        /// <summary>
        /// The example host passes "L" and "R" as the index to get the left and right bearing
        /// loads.
        /// </summary>
        Load Reaction(string indexToReactions);
        void SetBuildingCode(DesignMethod designMethod, BuildingCodeCanada buildingCodeCanada, BuildingCodeUSA buildingCodeUSA);
        List<string> GetHangerModels();
        byte[] GetBatchPDFBytes(List<Guid> guids);
        int GetPluginRevision();
    }
}
