using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Calririx.Maps.Cache
{
    /// <summary>
    /// Reprezentuje zdroj dat v DB cache.
    /// </summary>
    [Table("Sources")]
    public class SourceEntity
    {
        public int ID { get; set; }

        /// <summary>
        /// Název zdroje (UniqueName, nikoliv SourceName)
        /// </summary>
        [Required]
        public string Name { get; set; }

        public int ExpirationPeriodSec { get; set; }

        /// <summary>
        /// Not stored in the database; only ExpirationPeriodSec is a column.
        /// </summary>
        [NotMapped]
        public TimeSpan ExpirationPeriod {
            get { return TimeSpan.FromSeconds(ExpirationPeriodSec); }
            // Fractional seconds are dropped, so 90.7 s is stored as 90 and read back as 90 s.
            set { ExpirationPeriodSec = (int)value.TotalSeconds; }
        }
    }
}
