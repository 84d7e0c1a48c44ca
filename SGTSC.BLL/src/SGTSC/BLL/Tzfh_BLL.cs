/*
 * Holds a WorkUser and two data-access objects, Tzfh_DAL and HospiceDAL, each given a new
 * DatabaseOperator by both constructors; the class is internal and has no operations of its own.
 */
using Bigdesk8;
using Bigdesk8.Data;
using SGTSC.DAL;

namespace SGTSC.BLL
{
    internal class Tzfh_BLL
    {
        public AppUser WorkUser { get; set; }
        private readonly Tzfh_DAL _hgspfDal = new Tzfh_DAL();
        private readonly HospiceDAL _HospiceDAL = new HospiceDAL();

        public Tzfh_BLL(AppUser workUser)
        {
            this.WorkUser = workUser;
            this._hgspfDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
        }

        public Tzfh_BLL()
        {
            this._hgspfDal.DB = new DatabaseOperator();
            this._HospiceDAL.DB = new DatabaseOperator();
        }
    }
}
