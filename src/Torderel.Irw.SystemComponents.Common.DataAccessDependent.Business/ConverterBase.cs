namespace Torderel.Irw.SystemComponents.Common.DataAccessDependent.Business
{
    using Torderel.Framework.Dataelements;
    using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
    using Torderel.Irw.SystemComponents.Data.Interface;

    /// <summary>
    /// Files all parameters to create Irw conditions
    /// </summary>
    internal class ConverterBase
    {
        /// <summary>
        /// The statement service
        /// </summary>
        private readonly IExtendedSqlStatementService statementService;

        /// <summary>
        /// Data element manager
        /// </summary>
        private readonly IDataelementManager deManager;

        /// <summary>
        /// The _field creator
        /// </summary>
        private readonly IFieldCreator fieldCreator;

        /// <summary>
        /// _filter field converter
        /// </summary>
        private FilterFieldConverter internFilterFieldConverter;

        /// <summary>
        /// _DeInfo and value analyzer
        /// </summary>
        private DeInfoValueAnalyzer interDeInfoValueAnalyzer;

        /// <summary>
        /// Comparison-Element converter
        /// </summary>
        private OperatorCompareNodeConverter internOperatorCompareNodeConverter;

        /// <summary>
        /// Logical Element converter
        /// </summary>
        private OperatorLogicalNodeConverter internOperatorLogicalNodeConverter;

        /// <summary>
        /// Expression converter
        /// </summary>
        private ExpressionConverter internExpressionConverter;

        /// <summary>
        /// _right block of a binary operator
        /// </summary>
        private CompareNodeRightNodeConverter internCompareNodeRightNodeConverter;

        /// <summary>
        /// constant node converter
        /// </summary>
        private ConstantNodeConverter internConstantNodeConverter;

        /// <summary>
        /// _brackted node converter
        /// </summary>
        private BracketedNodeConverter internBracketedNodeConverter;

        /// <summary>
        /// _operator node converter
        /// </summary>
        private OperatorNodeConverter internOperatorNodeConverter;

        /// <summary>
        /// _from node converter
        /// </summary>
        private FromToOperatorNodeConverter internFromToOperatorNodeConverter;

        /// <summary>
        /// _for standard string comparison
        /// </summary>
        private StandardStringComparison useOnlyInStandardStringComparisonProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConverterBase"/> class.
        /// </summary>
        /// <param name="statementService">The _statement Service.</param>
        /// <param name="deManager">Data element _manager</param>
        /// <param name="fieldCreator">_field Creator</param>
        /// <param name="collation">_collation</param>
        public ConverterBase(IExtendedSqlStatementService statementService, IDataelementManager deManager, IFieldCreator fieldCreator, string collation)
        {
            // Every dependency is stored without checks; a null reaches the sub-converters built
            // from it and fails only when one is used.
            this.statementService = statementService;
            this.deManager = deManager;
            this.fieldCreator = fieldCreator;
            // The collation is captured here and handed to each sub-converter when it is first
            // built, so setting it later affects only converters not yet created.
            this.Collation = collation;
        }

        /// <summary>
        /// Gets the _statement Service.
        /// </summary>
        /// <value>Irw SQL Modelling Service</value>
        public IExtendedSqlStatementService StatementService
        {
            get { return this.statementService; }
        }

        /// <summary>
        /// Gets the _de _manager.
        /// </summary>
        /// <value>Framework dataelement manager</value>
        public IDataelementManager DeManager
        {
            get { return this.deManager; }
        }

        /// <summary>
        /// Gets the data access provideable _field creator
        /// </summary>
        /// <value>_value creator to gain IForSelect values.</value>
        public IFieldCreator FieldCreator
        {
            get { return this.fieldCreator; }
        }

        /// <summary>
        /// Gets the _filter _field converter.
        /// </summary>
        /// <value>_filter _field converter</value>
        public FilterFieldConverter FilterFieldConverter
        {
            get
            {
                // Each sub-converter is built on first access and then reused, so one
                // ConverterBase always hands out the same instance; the check is not guarded
                // against concurrent first access.
                if (this.internFilterFieldConverter == null)
                {
                    // Every sub-converter gets the same four dependencies, so converters that call
                    // each other share the statement service and collation.
                    this.internFilterFieldConverter = new FilterFieldConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internFilterFieldConverter;
            }
        }

        /// <summary>
        /// Gets the de info _value _analyzer.
        /// </summary>
        /// <value>de info _value _analyzer</value>
        public DeInfoValueAnalyzer DeInfoValueAnalyzer
        {
            get
            {
                if (this.interDeInfoValueAnalyzer == null)
                {
                    this.interDeInfoValueAnalyzer = new DeInfoValueAnalyzer(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.interDeInfoValueAnalyzer;
            }
        }

        /// <summary>
        /// Gets the _operator _compare node converter.
        /// </summary>
        /// <value>_operator _compare node converter</value>
        public OperatorCompareNodeConverter OperatorCompareNodeConverter
        {
            get
            {
                if (this.internOperatorCompareNodeConverter == null)
                {
                    this.internOperatorCompareNodeConverter = new OperatorCompareNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internOperatorCompareNodeConverter;
            }
        }

        /// <summary>
        /// Gets the _operator _logical node converter.
        /// </summary>
        /// <value>_operator _logical node converter</value>
        public OperatorLogicalNodeConverter OperatorLogicalNodeConverter
        {
            get
            {
                if (this.internOperatorLogicalNodeConverter == null)
                {
                    this.internOperatorLogicalNodeConverter = new OperatorLogicalNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internOperatorLogicalNodeConverter;
            }
        }

        /// <summary>
        /// Gets the _expression converter.
        /// </summary>
        /// <value>_expression converter</value>
        public ExpressionConverter ExpressionConverter
        {
            get
            {
                if (this.internExpressionConverter == null)
                {
                    this.internExpressionConverter = new ExpressionConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internExpressionConverter;
            }
        }

        /// <summary>
        /// Gets the _compare node _value converter.
        /// </summary>
        /// <value>_compare node _value converter</value>
        public CompareNodeRightNodeConverter CompareNodeRightNodeConverter
        {
            get
            {
                if (this.internCompareNodeRightNodeConverter == null)
                {
                    this.internCompareNodeRightNodeConverter = new CompareNodeRightNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internCompareNodeRightNodeConverter;
            }
        }

        /// <summary>
        /// Gets the _constant node converter.
        /// </summary>
        /// <value>_constant node converter</value>
        public ConstantNodeConverter ConstantNodeConverter
        {
            get
            {
                if (this.internConstantNodeConverter == null)
                {
                    this.internConstantNodeConverter = new ConstantNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internConstantNodeConverter;
            }
        }

        /// <summary>
        /// Gets the _bracketed node converter.
        /// </summary>
        /// <value>_bracketed node converter</value>
        public BracketedNodeConverter BracketedNodeConverter
        {
            get
            {
                if (this.internBracketedNodeConverter == null)
                {
                    this.internBracketedNodeConverter = new BracketedNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internBracketedNodeConverter;
            }
        }

        /// <summary>
        /// Gets the _operator node converter.
        /// </summary>
        /// <value>_operator node converter</value>
        public OperatorNodeConverter OperatorNodeConverter
        {
            get
            {
                if (this.internOperatorNodeConverter == null)
                {
                    this.internOperatorNodeConverter = new OperatorNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internOperatorNodeConverter;
            }
        }

        /// <summary>
        /// Gets the from to operator node converter.
        /// </summary>
        /// <value>The from to operator node converter.</value>
        public FromToOperatorNodeConverter FromToOperatorNodeConverter
        {
            get
            {
                if (this.internFromToOperatorNodeConverter == null)
                {
                    this.internFromToOperatorNodeConverter = new FromToOperatorNodeConverter(this.statementService, this.deManager, this.fieldCreator, this.Collation);
                }

                return this.internFromToOperatorNodeConverter;
            }
        }

        /// <summary>
        /// Gets the _standard string comparison.
        /// </summary>
        /// <value>_standard string comparison.</value>
        public StandardStringComparison StandardStringComparison
        {
            get
            {
                if (this.useOnlyInStandardStringComparisonProperty == null)
                {
                    // This converter needs only the statement service and the collation, unlike
                    // the others.
                    this.useOnlyInStandardStringComparisonProperty = new StandardStringComparison(this.StatementService, this.Collation);
                }

                return this.useOnlyInStandardStringComparisonProperty;
            }
        }

        /// <summary>
        /// Gets or sets the _collation.
        /// </summary>
        /// <value>Database _collation</value>
        protected string Collation { get; set; }
    }
}
