/*
 * Maps a UWWTD report XML document onto plain classes that System.Xml.Serialization.XmlSerializer
 * reads and writes. UWWTD_Data is the root, and each UWWTD_Report entry groups a Reporter, a
 * ReportPeriod, an MSLevel block and wrapped lists of contacts, receiving areas, agglomerations,
 * big city dischargers, plants, plant-to-agglomeration links, discharge points and industries.
 * Elements take their field names unless an attribute renames them, and they are written in field
 * declaration order, so reordering fields changes the output layout. Most optional value-type
 * fields have an XmlIgnore'd companion bool named after them plus Specified: XmlSerializer writes
 * the value only when that flag is true and sets the flag when it reads the element. The classes
 * hold no logic, so references between records by code string are never checked here.
 */
namespace at.zenterix.uwwtd2008.xml {
    using System.Xml.Serialization;
    
    /// <summary>
    /// An empty Namespace means the root, named UWWTD_Data after the class, and its children are
    /// written unqualified.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class UWWTD_Data {
        
        /// <summary>
        /// XmlElement instead of XmlArrayItem means there is no enclosing list element: each entry
        /// becomes its own UWWTD_Report element directly under the root. Reading collects the
        /// siblings back into this array, so three UWWTD_Report elements give an array of length
        /// three.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("UWWTD_Report")]
        public UWWTD_DataUWWTD_Report[] UWWTD_Report;
        /// <summary>
        /// Written as the xsi:noNamespaceSchemaLocation attribute on the root, not as a child
        /// element. Because of the initializer, every newly constructed instance emits the default
        /// location with no extra setup. When reading, the value is replaced only if the document
        /// carries the attribute; otherwise the initializer's value remains.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string attr_namespace = "http://water.eionet.europa.eu/schemas/dir91271eec/UWWTD2009.xsd";
    }
    
    /// <summary>
    /// One report. Each XmlArrayItem field below turns its field name into a wrapper element and
    /// each entry into a child named by the attribute. For example, Contacts with two entries
    /// writes a Contacts element holding two Contact elements. A null array writes no wrapper at
    /// all, and the single nested objects Reporter, ReportPeriod and MSLevel are left out when
    /// null.
    /// </summary>
    public class UWWTD_DataUWWTD_Report {
        
        public UWWTD_DataUWWTD_ReportReporter Reporter;
        public UWWTD_DataUWWTD_ReportReportPeriod ReportPeriod;
        [System.Xml.Serialization.XmlArrayItemAttribute("Contact", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportContact[] Contacts;
        [System.Xml.Serialization.XmlArrayItemAttribute("ReceivingArea", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportReceivingArea[] ReceivingAreas;
        [System.Xml.Serialization.XmlArrayItemAttribute("Agglomeration", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportAgglomeration[] Agglomerations;
        [System.Xml.Serialization.XmlArrayItemAttribute("BigCityDischarger", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportBigCityDischarger[] BigCityDischargers;
        [System.Xml.Serialization.XmlArrayItemAttribute("UWWTP", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportUWWTP[] UWWTPs;
        /// <summary>
        /// Link rows between plants and agglomerations. Each row carries its own code strings and
        /// is not tied by reference to the UWWTPs or Agglomerations arrays.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("UwwtpAgglo", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportUwwtpAgglo[] UwwtpAgglos;
        [System.Xml.Serialization.XmlArrayItemAttribute("DischargePoint", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportDischargePoint[] DischargePoints;
        [System.Xml.Serialization.XmlArrayItemAttribute("Industry", IsNullable=false)]
        public UWWTD_DataUWWTD_ReportIndustry[] Industries;
        public UWWTD_DataUWWTD_ReportMSLevel MSLevel;
        /// <summary>
        /// Written as an attribute of UWWTD_Report rather than a child element. With no DataType it
        /// uses the full date-and-time form and keeps the time of day, unlike the date-only fields
        /// elsewhere. It has no Specified flag, so it is always written, showing DateTime.MinValue
        /// if never assigned.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public System.DateTime rptDateexported;
    }
    
    /// <summary>
    /// Identifies who reports, as free strings; rptMStateKey and rptMStateValue are written
    /// independently and nothing checks that they agree.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportReporter {
        
        public string rptMStateKey;
        public string rptMStateValue;
        public string rptCulture;
        /// <summary>
        /// Written only when rptFormRASpecified is true. A value of 0 with the flag false produces
        /// no element, so the flag, not the number, marks whether the value is present.
        /// </summary>
        public long rptFormRA;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rptFormRASpecified;
    }
    
    /// <summary>
    /// Report-wide totals. Every numeric and bool field has its own Specified flag, so each can be
    /// reported or left out on its own. The two strings, mslRemarks and mslWWReuseExplain, appear
    /// only when they are non-null.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportMSLevel {
        
        /// <summary>
        /// Held as long, so it takes whole numbers only, while the decimal amounts below keep
        /// fractional parts.
        /// </summary>
        public long mslSludgeProduction;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslSludgeProductionSpecified;
        public decimal mslDischargePipelines;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslDischargePipelinesSpecified;
        public decimal mslDischargeShips;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslDischargeShipsSpecified;
        public decimal mslDischargeOthers;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslDischargeOthersSpecified;
        public decimal mslReuseSoilAgriculture;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslReuseSoilAgricultureSpecified;
        public decimal mslReuseOthers;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslReuseOthersSpecified;
        public decimal mslDisposalLandfill;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslDisposalLandfillSpecified;
        public decimal mslDisposalIncineration;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslDisposalIncinerationSpecified;
        public decimal mslDisposalOthers;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslDisposalOthersSpecified;
        public string mslRemarks;
        public long mslWWReusePerc;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslWWReusePercSpecified;
        /// <summary>
        /// With its flag, this bool has three outcomes: no element when the flag is false, and an
        /// explicit false or true element when it is set. To report an explicit no, the caller must
        /// set mslWWReuseAgriSpecified to true.
        /// </summary>
        public bool mslWWReuseAgri;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslWWReuseAgriSpecified;
        public bool mslWWReuseInd;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslWWReuseIndSpecified;
        public bool mslWWReuseOther;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool mslWWReuseOtherSpecified;
        public string mslWWReuseExplain;
    }
    
    /// <summary>
    /// One industrial plant. Its identifying fields are strings, and only the load, the conditions
    /// bool and the date are optional value fields.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportIndustry {
        
        public string indState;
        public string indCodePlant;
        public string indNamePlant;
        public string indBranch;
        public long indOrganicLoad;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool indOrganicLoadSpecified;
        public bool indConditions;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool indConditionsSpecified;
        /// <summary>
        /// DataType date writes only the calendar part, in yyyy-MM-dd form, and drops any time of
        /// day. Reading it back gives a DateTime with a zero time part. The element appears only
        /// when indDateCompilianceSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime indDateCompiliance;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool indDateCompilianceSpecified;
    }
    
    /// <summary>
    /// One discharge point. uwwID and rcaID are plain strings that the serializer never matches
    /// against any plant or receiving area in the same report.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportDischargePoint {
        
        public string dcpState;
        public string uwwID;
        public string dcpCode;
        public string dcpName;
        public string dcpNUTS;
        /// <summary>
        /// Latitude and longitude each have their own flag, so one can be written without the
        /// other. Set both flags for a complete position.
        /// </summary>
        public decimal dcpLatitude;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpLatitudeSpecified;
        public decimal dcpLongitude;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpLongitudeSpecified;
        public string dcpWaterBodyType;
        public string dcpIrrigation;
        public string dcpTypeOfReceivingArea;
        public string rcaID;
        public string dcpSurfaceWaters;
        public string dcpWaterbodyID;
        /// <summary>
        /// Each of the five date-only reference fields here follows a string field and has its own
        /// Specified flag, so the string and its date are written independently of each other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dcpWaterBodyReferenceDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpWaterBodyReferenceDateSpecified;
        public string dcpNotAffect;
        public string dcpMSProvide;
        public string dcpCOMAccept;
        public string dcpGroundWater;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dcpGroundWaterReferenceDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpGroundWaterReferenceDateSpecified;
        public string dcpReceivingWater;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dcpReceivingWaterReferenceDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpReceivingWaterReferenceDateSpecified;
        public string dcpWFDSubUnit;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dcpWFDSubUnitReferenceDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpWFDSubUnitReferenceDateSpecified;
        public string dcpWFDRBD;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime dcpWFDRBDReferenceDate;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dcpWFDRBDReferenceDateSpecified;
        public string dcpRemarks;
    }
    
    /// <summary>
    /// Connects a plant code to an agglomeration code. The names are copied beside the codes as
    /// separate strings, so nothing here keeps them in step with the matching UWWTP or
    /// Agglomeration entries.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportUwwtpAgglo {
        
        public string aucUwwCode;
        public string aucUwwName;
        public string aucAggCode;
        public string aucAggName;
        /// <summary>
        /// Decimals are written in invariant form by XmlSerializer, so 12.5 appears as 12.5
        /// whatever culture rptCulture names. The element appears only when
        /// aucPercEnteringUWWTPSpecified is true.
        /// </summary>
        public decimal aucPercEnteringUWWTP;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aucPercEnteringUWWTPSpecified;
        public string aucMethodPercEnteringUWWTP;
        public decimal aucPercC2T;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aucPercC2TSpecified;
    }
    
    /// <summary>
    /// The largest record. Its fields are identification strings, tri-state treatment bools,
    /// free-text performance strings, and incoming and discharged loads, each given as measured,
    /// calculated and estimated decimals with separate flags.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportUWWTP {
        
        public string uwwState;
        public string aggID;
        public string uwwCode;
        public string uwwName;
        public string uwwCollectingSystem;
        /// <summary>
        /// A string, not a DateTime. It is written exactly as set, with no date formatting or
        /// parsing, unlike the date-typed fields in other classes.
        /// </summary>
        public string uwwDateClosing;
        public string uwwHistorie;
        public decimal uwwLatitude;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwLatitudeSpecified;
        public decimal uwwLongitude;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwLongitudeSpecified;
        public string uwwNUTS;
        /// <summary>
        /// Both long counters are optional. Assigning a value without setting its Specified flag
        /// writes nothing, so uwwCapacity = 5000 appears only once uwwCapacitySpecified is true.
        /// </summary>
        public long uwwLoadEnteringUWWTP;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwLoadEnteringUWWTPSpecified;
        public long uwwCapacity;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCapacitySpecified;
        /// <summary>
        /// Each treatment bool from here to uwwOther is tri-state through its flag: omitted,
        /// explicit false, or explicit true.
        /// </summary>
        public bool uwwPrimaryTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPrimaryTreatmentSpecified;
        public bool uwwSecondaryTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwSecondaryTreatmentSpecified;
        public bool uwwOtherTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwOtherTreatmentSpecified;
        public bool uwwNRemoval;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNRemovalSpecified;
        public bool uwwPRemoval;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPRemovalSpecified;
        public bool uwwUV;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwUVSpecified;
        public bool uwwChlorination;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwChlorinationSpecified;
        public bool uwwOzonation;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwOzonationSpecified;
        public bool uwwSandFiltration;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwSandFiltrationSpecified;
        public bool uwwMicroFiltration;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwMicroFiltrationSpecified;
        public bool uwwOther;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwOtherSpecified;
        public string uwwSpecification;
        /// <summary>
        /// The performance fields are free-text strings rather than bools, so any value passes
        /// through unchecked, and a null one writes no element.
        /// </summary>
        public string uwwBOD5Perf;
        public string uwwCODPerf;
        public string uwwTSSPerf;
        public string uwwNTotPerf;
        public string uwwPTotPerf;
        public string uwwOtherPerf;
        public bool uwwBadPerformance;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBadPerformanceSpecified;
        public bool uwwAccidents;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwAccidentsSpecified;
        public bool uwwBadDesign;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBadDesignSpecified;
        public string uwwInformation;
        /// <summary>
        /// Each load exists in measured, calculated and estimated variants. Nothing relates or sums
        /// them, and any combination of their flags may be set. For example, setting only
        /// uwwBODIncomingMeasuredSpecified writes just that one of the three BOD elements.
        /// </summary>
        public decimal uwwBODIncomingMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBODIncomingMeasuredSpecified;
        public decimal uwwBODIncomingCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBODIncomingCalculatedSpecified;
        public decimal uwwBODIncomingEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBODIncomingEstimatedSpecified;
        public decimal uwwCODIncomingMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCODIncomingMeasuredSpecified;
        public decimal uwwCODIncomingCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCODIncomingCalculatedSpecified;
        public decimal uwwCODIncomingEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCODIncomingEstimatedSpecified;
        public decimal uwwNIncomingMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNIncomingMeasuredSpecified;
        public decimal uwwNIncomingCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNIncomingCalculatedSpecified;
        public decimal uwwNIncomingEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNIncomingEstimatedSpecified;
        public decimal uwwPIncomingMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPIncomingMeasuredSpecified;
        public decimal uwwPIncomingCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPIncomingCalculatedSpecified;
        public decimal uwwPIncomingEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPIncomingEstimatedSpecified;
        /// <summary>
        /// The discharged loads mirror the incoming block above, with the same three variants and
        /// separate flags for each of BOD, COD, N and P.
        /// </summary>
        public decimal uwwBODDischargeMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBODDischargeMeasuredSpecified;
        public decimal uwwBODDischargeCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBODDischargeCalculatedSpecified;
        public decimal uwwBODDischargeEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwBODDischargeEstimatedSpecified;
        public decimal uwwCODDischargeMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCODDischargeMeasuredSpecified;
        public decimal uwwCODDischargeCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCODDischargeCalculatedSpecified;
        public decimal uwwCODDischargeEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwCODDischargeEstimatedSpecified;
        public decimal uwwNDischargeMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNDischargeMeasuredSpecified;
        public decimal uwwNDischargeCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNDischargeCalculatedSpecified;
        public decimal uwwNDischargeEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwNDischargeEstimatedSpecified;
        public decimal uwwPDischargeMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPDischargeMeasuredSpecified;
        public decimal uwwPDischargeCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPDischargeCalculatedSpecified;
        public decimal uwwPDischargeEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwPDischargeEstimatedSpecified;
        public decimal uwwWasteWaterTreated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool uwwWasteWaterTreatedSpecified;
        public string uwwMethodWasteWaterTreated;
        public string uwwRemarks;
    }
    
    /// <summary>
    /// Three strings with no optional value fields, and a null string writes no element. bigCityID
    /// is not checked against the bigID strings held by agglomerations.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportBigCityDischarger {
        
        public string bigCityID;
        public string bigCountryCode;
        public string bigCity;
    }
    
    /// <summary>
    /// One agglomeration. aggID on plants and aucAggCode on link rows refer to it only by matching
    /// text, which this class does not enforce.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportAgglomeration {
        
        public string aggState;
        public string aggCode;
        public string aggName;
        public string aggNUTS;
        public decimal aggLatitude;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggLatitudeSpecified;
        public decimal aggLongitude;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggLongitudeSpecified;
        /// <summary>
        /// aggGenerated has no Specified flag, so it is always written. An instance where it is
        /// never assigned writes 0 rather than omitting the element.
        /// </summary>
        public long aggGenerated;
        public string bigID;
        public string aggCalculation;
        public string aggChanges;
        public string aggChangesComment;
        /// <summary>
        /// Date-only but without a Specified flag, so it is always written. If never assigned, it
        /// comes out as the date part of DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime aggPeriodOver;
        /// <summary>
        /// aggC1 and aggC2 each pair a decimal, optional through its flag, with a method string
        /// that is written whenever non-null. One can be present without the other.
        /// </summary>
        public decimal aggC1;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggC1Specified;
        public string aggMethodC1;
        public decimal aggC2;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggC2Specified;
        public string aggMethodC2;
        public decimal aggPercWithoutTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggPercWithoutTreatmentSpecified;
        public string aggMethodWithoutTreatment;
        public decimal aggPercPrimTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggPercPrimTreatmentSpecified;
        public decimal aggPercSecTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggPercSecTreatmentSpecified;
        public decimal aggPercStringentTreatment;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggPercStringentTreatmentSpecified;
        /// <summary>
        /// These two are strings, not bools, so they are written as free text, while the inspection
        /// fields that follow are flag-controlled bools.
        /// </summary>
        public string aggHaveRegistrationSystem;
        public string aggExistMaintenancePlan;
        public bool aggPressureTest;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggPressureTestSpecified;
        public bool aggVideoInspections;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggVideoInspectionsSpecified;
        public bool aggOtherMeasures;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggOtherMeasuresSpecified;
        public string aggExplanationOther;
        public string aggSewageNetwork;
        public string aggBestTechnicalKnowledge;
        public bool aggDilutionRates;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggDilutionRatesSpecified;
        public bool aggCapacity;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggCapacitySpecified;
        public bool aggAccOverflows;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggAccOverflowsSpecified;
        /// <summary>
        /// The count and the two overflow totals are separate long fields, each with its own flag.
        /// A caller can report any subset of them, and nothing checks that they are consistent.
        /// </summary>
        public long aggAccOverflowNumber;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggAccOverflowNumberSpecified;
        public long aggSewerOverflows_m3;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggSewerOverflows_m3Specified;
        public long aggSewerOverflows_pe;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggSewerOverflows_peSpecified;
        public string aggRemarks;
        /// <summary>
        /// Optional date-only field. Unlike aggPeriodOver, it is omitted unless
        /// aggForecastSpecified is true.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime aggForecast;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool aggForecastSpecified;
    }
    
    /// <summary>
    /// One receiving area. Its optional dates, tri-state bools, counts and N/P loads each carry
    /// their own Specified flag.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportReceivingArea {
        
        public string rcaState;
        public string rcaCode;
        public string rcaName;
        public string rcaType;
        public string rcaSensitiveArea;
        /// <summary>
        /// Date-only. It is written in yyyy-MM-dd form when rcaDateArt58Specified is true, and any
        /// time of day is dropped.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime rcaDateArt58;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaDateArt58Specified;
        public bool rcaParameterN;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaParameterNSpecified;
        public bool rcaParameterP;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaParameterPSpecified;
        public bool rcaParameterOther;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaParameterOtherSpecified;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime rcaDateDesignation;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaDateDesignationSpecified;
        /// <summary>
        /// The tri-state bools from here to rcaAbsenceRisk are independent of one another. Setting
        /// one does not set or clear any other.
        /// </summary>
        public bool rcaANitro;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaANitroSpecified;
        public bool rcaAPhos;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaAPhosSpecified;
        public bool rcaB;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaBSpecified;
        public bool rcaC;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaCSpecified;
        public string rcaCRelevantDirective;
        public bool rcaMorphology;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaMorphologySpecified;
        public bool rcaHydrologie;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaHydrologieSpecified;
        public bool rcaHydraulic;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaHydraulicSpecified;
        public bool rcaAbsenceRisk;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaAbsenceRiskSpecified;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime rcaDateArt54;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaDateArt54Specified;
        /// <summary>
        /// Counts are held as long and are optional, so 0 with the flag false writes nothing, while
        /// 0 with the flag true writes an explicit zero.
        /// </summary>
        public long rcaPlants;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPlantsSpecified;
        public long rcaPlantsCapacity;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPlantsCapacitySpecified;
        /// <summary>
        /// The incoming and discharged N and P loads follow the same pattern as the plant loads:
        /// three variants each, with separate flags and no cross-checks.
        /// </summary>
        public decimal rcaNIncomingMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaNIncomingMeasuredSpecified;
        public decimal rcaNIncomingCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaNIncomingCalculatedSpecified;
        public decimal rcaNIncomingEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaNIncomingEstimatedSpecified;
        public decimal rcaPIncomingMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPIncomingMeasuredSpecified;
        public decimal rcaPIncomingCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPIncomingCalculatedSpecified;
        public decimal rcaPIncomingEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPIncomingEstimatedSpecified;
        public decimal rcaNDischargedMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaNDischargedMeasuredSpecified;
        public decimal rcaNDischargedCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaNDischargedCalculatedSpecified;
        public decimal rcaNDischargedEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaNDischargedEstimatedSpecified;
        public decimal rcaPDischargedMeasured;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPDischargedMeasuredSpecified;
        public decimal rcaPDischargedCalculated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPDischargedCalculatedSpecified;
        public decimal rcaPDischargedEstimated;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaPDischargedEstimatedSpecified;
        public string rcaGIS;
        public string rcaCIDOtherDirective;
        /// <summary>
        /// Optional date-only field paired with the rcaCIDOtherDirective string before it. Each of
        /// the two is written on its own condition.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime rcaCDateOtherDirective;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaCDateOtherDirectiveSpecified;
        public string rcaRemarks;
        public bool rcaArt54Applied;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rcaArt54AppliedSpecified;
    }
    
    /// <summary>
    /// All nine fields are strings with no flags. Each null one is omitted, and no format is
    /// enforced on phone, fax, ZIP or email values.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportContact {
        
        public string conName;
        public string conInstitution;
        public string conStreet;
        public string conZIP;
        public string conCity;
        public string conPhone;
        public string conFax;
        public string conEmail;
        public string conRemarks;
    }
    
    /// <summary>
    /// Describes the reporting period. repVersion is optional through its flag, but repSituationAt
    /// has no flag and is always written.
    /// </summary>
    public class UWWTD_DataUWWTD_ReportReportPeriod {
        
        public string repCode;
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime repVersion;
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool repVersionSpecified;
        /// <summary>
        /// Date-only and always written, because it has no Specified flag. If never assigned, it
        /// serializes as the date part of DateTime.MinValue.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="date")]
        public System.DateTime repSituationAt;
        /// <summary>
        /// A plain string rather than a date type, so the period is passed through as given text.
        /// </summary>
        public string repReportedPeriod;
    }
}
